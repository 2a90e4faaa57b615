using UnityEngine;

/// <summary>
/// Blinks a widget's alpha once Play is called.
/// </summary>
public class AutoAlpaAnimte : MonoBehaviour
{
	public UIWidget widget;
	public float speed = 3f;

	bool mPlay;
	float mTimer;

	public bool isPlaying { get { return mPlay; } }

	public void Play()
	{
		mPlay = true;
		mTimer = 0f;
	}

	void Update()
	{
		if (mPlay)
		{
			mTimer += Time.deltaTime;
			widget.alpha = 0.5f + 0.5f * Mathf.Sin(mTimer * speed + Mathf.PI / 2f);
		}
	}
}
