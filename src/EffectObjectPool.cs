using UnityEngine;

public class EffectObjectPool : MonoBehaviour
{
	public static EffectObjectPool Instance { get; private set; }
	public EffectObject ShowObject(EffectType type, Transform parent, string name = null) { return null; }
}
