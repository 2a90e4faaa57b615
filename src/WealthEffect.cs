using UnityEngine;

/// <summary>
/// A floating number: 0 meat, 1 gold, 2 god stone, 3 damage.
/// </summary>
public class WealthEffect : EffectObject
{
	public UILabel label;
	public float riseSpeed = 1f;

	public void StartWealthEffect(int value, int type)
	{
		label.text = string.Format(type == 3 ? "-{0:N0}" : "+{0:N0}", value);
	}

	protected override void Update()
	{
		transform.position = transform.position + Vector3.up * riseSpeed * Time.deltaTime;
		base.Update();
	}
}
