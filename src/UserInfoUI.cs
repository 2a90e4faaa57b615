/*
 * Top HUD showing player resources and the current stage. The six userParamUIs slots follow
 * UserInfoType order: Meet, Gold, GodStone, Hunter, Jeff, HuntingPoint. ShowUI and UpdateStageData
 * write values with SetText, while UpdateUI sends new values with SetValue, either to one counter
 * or to all. The hunting-point indicator is hidden on every tenth stage. The boss timer is hidden
 * on show and on stage change, shown by ShowBossTimeUI, and in UpdateUI(All) only while a boss
 * exists, its time has started and it is alive.
 */
using UnityEngine;
using SA.Common.Pattern;

public class UserInfoUI : baseUI 
{
	/// <summary>
	/// Needs at least six elements, in UserInfoType order.
	/// </summary>
	public ChangeNumberAnimate[]	userParamUIs;
	public GameObject				huntingPoint;
	public UILabel					stageLabel;
	public UILabel					stageHuntingPoint;
	public UILabel					bossTime;

	public enum UserInfoType
	{
		Meet,
		Gold,
		GodStone,
		Hunter,
		Jeff,
		HuntingPoint,
		All,
	}

	public override void ShowUI(params object[] param)
	{
		base.ShowUI(param);
		userParamUIs[0].SetText(UserRecord.wealthRecord.meet,false);
		userParamUIs[1].SetText(UserRecord.wealthRecord.gold,false);
		userParamUIs[2].SetText(UserRecord.wealthRecord.godStone,false);
		userParamUIs [3].SetText (UserRecord.hunterRecord.totalLv, false);
		userParamUIs [4].SetText (UserRecord.jeffRecord.totalLv,false);
		userParamUIs[5].SetText(UserRecord.huntingRecord.huntingPoint,false);
		// Stage 20 hides the indicator; stage 21 shows it.
		huntingPoint.SetActive (UserRecord.huntingRecord.stageLv % 10 != 0);
		bossTime.gameObject.SetActive (false);
		stageLabel.text = string.Format (LangPack.Get("Stage_Title"), UserRecord.huntingRecord.stageLv);
		stageHuntingPoint.text = string.Format ("{0}",Singleton<StageManager>.Instance.currentStageData.GetHuntingPoint(UserRecord.huntingRecord.stageLv));
		}

	public void UpdateUI(UserInfoType userInfoType = UserInfoType.All)
	{
		// A single type updates only its counter; the stage labels and boss timer refresh only for
		// All.
		switch (userInfoType) {
		case UserInfoType.Meet:
			userParamUIs[0].SetValue(UserRecord.wealthRecord.meet);
			break;
		case UserInfoType.Gold:
			userParamUIs[1].SetValue(UserRecord.wealthRecord.gold);
			break;
		case UserInfoType.GodStone:
			userParamUIs[2].SetValue(UserRecord.wealthRecord.godStone);
			break;
		case UserInfoType.Hunter:
			userParamUIs[3].SetValue(UserRecord.hunterRecord.totalLv);
			break;
		case UserInfoType.Jeff:
			userParamUIs[4].SetValue(UserRecord.jeffRecord.totalLv);
			break;
		case UserInfoType.HuntingPoint:
			userParamUIs[5].SetValue(UserRecord.huntingRecord.huntingPoint);
			break;
		case UserInfoType.All:
			userParamUIs[0].SetValue(UserRecord.wealthRecord.meet);
			userParamUIs[1].SetValue(UserRecord.wealthRecord.gold);
			userParamUIs[2].SetValue(UserRecord.wealthRecord.godStone);
			userParamUIs[3].SetValue(UserRecord.hunterRecord.totalLv);
			userParamUIs[4].SetValue(UserRecord.jeffRecord.totalLv);
			userParamUIs[5].SetValue(UserRecord.huntingRecord.huntingPoint);
			huntingPoint.SetActive (UserRecord.huntingRecord.stageLv % 10 != 0);
			bossTime.gameObject.SetActive (Singleton<StageManager>.Instance.boss != null && Singleton<StageManager>.Instance.boss.isStartBossTime && !Singleton<StageManager>.Instance.boss.isDie);
			stageLabel.text = string.Format (LangPack.Get("Stage_Title"), UserRecord.huntingRecord.stageLv);
			stageHuntingPoint.text = string.Format ("{0}",Singleton<StageManager>.Instance.currentStageData.GetHuntingPoint(UserRecord.huntingRecord.stageLv));
			break;
		}
	}

	public void UpdateStageData()
	{
		// Only the hunting-point counter is refreshed here.
		userParamUIs[5].SetText(UserRecord.huntingRecord.huntingPoint,false);
		bossTime.gameObject.SetActive (false);
		huntingPoint.SetActive (UserRecord.huntingRecord.stageLv % 10 != 0);
		stageLabel.text = string.Format (LangPack.Get("Stage_Title"), UserRecord.huntingRecord.stageLv);
		stageHuntingPoint.text = string.Format ("{0}",Singleton<StageManager>.Instance.currentStageData.GetHuntingPoint(UserRecord.huntingRecord.stageLv));
		Debug.Log("UpdateStageData : " + UserRecord.huntingRecord.stageLv);
	}

	public void ShowBossTimeUI()
	{
		bossTime.gameObject.SetActive (true);
		Debug.Log("ShowBossTimeUI : " + UserRecord.huntingRecord.stageLv);
	}

	public void UpdateBossTime(int seconds)
	{
		// The seconds are shown as given, so 75 displays as "75".
		bossTime.text = string.Format ("{0}", seconds);
	}
}
