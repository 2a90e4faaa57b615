using System;
using UnityEngine;

public class ScreenEffect : MonoBehaviour
{
	public void Init() { }
	public void ShowStageClearStory(int stageLv, Action endCallBack) { }
	public void StartStageFrame(int stageLv, Action midCallBack, Action endCallBack) { }
}
