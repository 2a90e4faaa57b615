using UnityEngine;

/// <summary>
/// An item popping out of a killed monster: 0 meat, 1 gold, 2 god stone.
/// </summary>
public class DropItemEffect : EffectObject
{
	public SpriteRenderer icon;
	public float gravity = 9f;

	Vector3 mVelocity;

	public int type { get; private set; }

	public void StartPopEffect(int type)
	{
		this.type = type;
		icon.material.name = string.Format("drop_{0}", type);
		mVelocity = new Vector3(Util.RandFloat(-1f, 1f), Util.RandFloat(2f, 4f), 0f);
	}

	protected override void Update()
	{
		mVelocity.y -= gravity * Time.deltaTime;
		transform.position = transform.position + mVelocity * Time.deltaTime;
		base.Update();
	}
}
