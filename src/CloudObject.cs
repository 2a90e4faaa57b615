using UnityEngine;

/// <summary>
/// A title cloud drifting sideways; it wraps back after the given distance.
/// </summary>
public class CloudObject : MonoBehaviour
{
	public float baseSpeed;

	float mDistance;
	float mSpeed;
	float mMoved;

	public void StartMove(float distance, float speed)
	{
		mDistance = distance;
		mSpeed = speed;
		mMoved = 0f;
	}

	void Update()
	{
		if (mDistance <= 0f)
			return;
		float step = (mSpeed + baseSpeed) * 100f * Time.deltaTime;
		Vector3 pos = transform.localPosition;
		mMoved += step;
		pos.x += step;
		if (mMoved >= mDistance)
		{
			pos.x -= mMoved;
			mMoved = 0f;
		}
		transform.localPosition = pos;
	}
}
