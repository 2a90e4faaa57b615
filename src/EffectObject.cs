using UnityEngine;

public class EffectObject : MonoBehaviour
{
	public Transform cachedTransform { get { return transform; } }
}
