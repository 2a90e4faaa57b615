/*
 * Cycles a UISprite through frames named prefix plus index at fps frames per second, wrapping at
 * frameCount; Stop freezes it, and setting currentIndex shows that frame and resumes.
 */
using UnityEngine;

/// <summary>
/// Plays sprite frames prefix0, prefix1, ... on a UISprite until Stop.
/// </summary>
public class AutoNguiSpriteAnim : MonoBehaviour
{
	public UISprite sprite;
	public string prefix;
	public int frameCount = 10;
	public float fps = 30f;

	int mIndex;
	bool mStop;
	float mTimer;

	public int currentIndex
	{
		get { return mIndex; }
		set
		{
			mIndex = value;
			mStop = false;
			sprite.spriteName = prefix + mIndex;
		}
	}

	public void Stop()
	{
		mStop = true;
	}

	void Update()
	{
		if (mStop || frameCount <= 0)
			return;
		mTimer += Time.deltaTime;
		if (mTimer >= 1f / fps)
		{
			mTimer = 0f;
			// With 10 frames, index 9 steps to 0.
			mIndex = (mIndex + 1) % frameCount;
			sprite.spriteName = prefix + mIndex;
		}
	}
}
