/*
 * Displays a long in a label with thousands separators, either set at once or counted linearly
 * from the currently shown value to a new one over changeTime seconds, with Update rewriting the
 * label until the timer reaches changeTime.
 */
using UnityEngine;

/// <summary>
/// A number label: SetText shows a value now, SetValue counts to it.
/// </summary>
public class ChangeNumberAnimate : MonoBehaviour
{
	public UILabel label;
	public float changeTime = 0.5f;

	long mFrom;
	long mValue;
	float mTimer;

	public void SetText(long value, bool animate)
	{
		if (animate)
		{
			SetValue(value);
			return;
		}
		mFrom = mValue = value;
		// Setting the timer to its end stops Update from overwriting the label.
		mTimer = changeTime;
		label.text = string.Format("{0:N0}", value);
	}

	public void SetValue(long value)
	{
		if (value == mValue)
			return;
		// Starting from the value on screen keeps an interrupted count from jumping: halfway
		// through 0 to 1000, SetValue(2000) counts from 500.
		mFrom = _Shown();
		mValue = value;
		mTimer = 0f;
	}

	long _Shown()
	{
		return mFrom + (long)((mValue - mFrom) * Mathf.Clamp01(mTimer / changeTime));
	}

	void Update()
	{
		if (mTimer < changeTime)
		{
			mTimer += Time.deltaTime;
			label.text = string.Format("{0:N0}", _Shown());
		}
	}
}
