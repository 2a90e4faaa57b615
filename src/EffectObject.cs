using UnityEngine;

/// <summary>
/// A pooled effect; it hides itself when its time is up.
/// </summary>
public class EffectObject : MonoBehaviour
{
	public float lifeTime = 0.5f;

	protected float mTimer;

	public Transform cachedTransform { get { return transform; } }
	public EffectType effectType { get; set; }
	public string effectName { get; private set; }

	public virtual void Show(string name)
	{
		effectName = name;
		mTimer = 0f;
		gameObject.SetActive(true);
	}

	protected virtual void Update()
	{
		mTimer += Time.deltaTime;
		if (mTimer >= lifeTime)
			gameObject.SetActive(false);
	}
}
