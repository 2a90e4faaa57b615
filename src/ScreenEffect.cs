using System;
using UnityEngine;

/// <summary>
/// Full-screen effects: the "Stage N" frame between stages and the story shown after some stages.
/// </summary>
public class ScreenEffect : MonoBehaviour
{
	public GameObject stageFrame;
	public UILabel stageLabel;
	public GameObject story;
	public UILabel storyLabel;
	public float frameTime = 2f;
	public float storyTime = 4f;

	float mFrameTimer;
	float mStoryTimer;
	Action mMidCallBack;
	Action mEndCallBack;
	Action mStoryEndCallBack;

	public void Init()
	{
		stageFrame.SetActive(false);
		story.SetActive(false);
	}

	/// <summary>Shows the frame; the middle action runs halfway, the end action when it is gone.</summary>
	public void StartStageFrame(int stageLv, Action midCallBack, Action endCallBack)
	{
		// A frame still showing finishes its own actions first.
		if (stageFrame.activeSelf)
			_EndFrame();
		mMidCallBack = midCallBack;
		mEndCallBack = endCallBack;
		mFrameTimer = 0f;
		stageLabel.text = string.Format(LangPack.Get("Stage_Title"), stageLv);
		stageFrame.SetActive(true);
	}

	public void ShowStageClearStory(int stageLv, Action endCallBack)
	{
		mStoryEndCallBack = endCallBack;
		mStoryTimer = 0f;
		storyLabel.text = LangPack.Get(string.Format("story_{0}", stageLv));
		story.SetActive(true);
	}

	void _CallMid()
	{
		Action a = mMidCallBack;
		mMidCallBack = null;
		if (a != null)
			a();
	}

	void _EndFrame()
	{
		_CallMid();
		stageFrame.SetActive(false);
		Action a = mEndCallBack;
		mEndCallBack = null;
		if (a != null)
			a();
	}

	void Update()
	{
		if (stageFrame.activeSelf)
		{
			mFrameTimer += Time.deltaTime;
			if (mFrameTimer >= frameTime * 0.5f)
				_CallMid();
			if (mFrameTimer >= frameTime)
				_EndFrame();
		}
		if (story.activeSelf)
		{
			mStoryTimer += Time.deltaTime;
			if (mStoryTimer >= storyTime)
			{
				story.SetActive(false);
				Action a = mStoryEndCallBack;
				mStoryEndCallBack = null;
				if (a != null)
					a();
			}
		}
	}
}
