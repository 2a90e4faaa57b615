using System.Collections.Generic;

using UnityEngine;
/// <summary>
/// 레벨에 따라 변화하는 플레이어의 이동목표
/// </summary>
public class GuideLine : MonoBehaviour {

	// 플레이어 가이드 포인트 들
	public List<GuidePoint> guidePoints = new List<GuidePoint>();

	// 보스 출몰 경과 시간
	public float bossTime = 30.0f;
}
