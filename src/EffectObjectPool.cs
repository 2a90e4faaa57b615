/*
 * Keeps every effect it has created and, on each request, reuses an inactive one of the same type,
 * instantiating from the type's prefab only when none is free; Awake sets the static Instance to
 * the latest pool awoken.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Effects made from their prefabs (Effect/&lt;type&gt;) and reused once they have hidden themselves.
/// </summary>
public class EffectObjectPool : MonoBehaviour
{
	public static EffectObjectPool Instance { get; private set; }

	List<EffectObject> mObjects = new List<EffectObject>();

	public List<EffectObject> objects { get { return mObjects; } }

	void Awake()
	{
		Instance = this;
	}

	public EffectObject ShowObject(EffectType type, Transform parent, string name = null)
	{
		EffectObject effect = mObjects.Find(obj => obj.effectType == type && !obj.gameObject.activeSelf);
		if (effect == null)
		{
			effect = Instantiate(ResourcesManager.LoadAsset<GameObject>(string.Format("Effect/{0}", type))).GetComponent<EffectObject>();
			effect.effectType = type;
			mObjects.Add(effect);
		}
		// Without a parent the effect sits under the pool's own transform.
		effect.cachedTransform.parent = parent != null ? parent : transform;
		effect.Show(name);
		return effect;
	}
}
