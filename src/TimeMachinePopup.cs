/*
 * Popup that lets the player jump back to a stage they have already reached. Opening it pauses the
 * game by setting timeScale to 0. StartTimeMachine parses the typed number and, if it is between 1
 * and maxStageLv, restores time, plays a sound, spends wealth, moves to that stage and closes.
 * Otherwise it shows a red warning in the input label. Cancelling also restores timeScale.
 */
using UnityEngine;
using SA.Common.Pattern;

public class TimeMachinePopup : PopupUI
{
	public UIInput	inputText;
	private bool	startTimeMachine;

	public override void SetPopupInfo (PopupType popupType, string titleText = "", string descText = "", string iconSpriteName = "", string IconText = "", System.Action okAction = null, System.Action cancelAction = null)
	{
		base.SetPopupInfo (popupType, titleText, descText, iconSpriteName, IconText, okAction, cancelAction);

		// Time stays paused until a valid jump or a cancel.
		Time.timeScale = 0F;

		titleLabel.text = LangPack.Get("popup_timemachine");
		descLabel.text = LangPack.Get("popup_timemachine_desc");

		Debug.Log("UserRecord.huntingRecord.maxStageLv : " + UserRecord.huntingRecord.maxStageLv);
		inputText.defaultText = string.Format(LangPack.Get("pupup_timemachine_input_help"),UserRecord.huntingRecord.maxStageLv);
		inputText.label.text = string.Format(LangPack.Get("pupup_timemachine_input_help"),UserRecord.huntingRecord.maxStageLv);
		startTimeMachine = false;
	}

	//타임머신
	public void StartTimeMachine()
	{
		// Guards against repeat clicks after a successful jump, which would otherwise spend and
		// move again.
		if(startTimeMachine) return;

		int val = -1;
		// The label text is parsed rather than a stored value, so help or warning text fails to
		// parse unless it happens to be a bare number.
		if(int.TryParse(inputText.label.text,out val))
		{
			// With maxStageLv 50, 1 and 50 are accepted; 0 and 51 are rejected.
			if(val > 0 && val <= UserRecord.huntingRecord.maxStageLv)
			{
				Time.timeScale = 1F;
				startTimeMachine = true;
				SoundManager.instance.PlayUISound(SoundManager.SoundType.effect,SoundManager.effectSoundName.timemachine.ToString(),false);
				UserRecord.wealthRecord.SpendWealth(0,0,8);
				Singleton<GameSystem>.Instance.MoveStage(val);
				OnClickOK();
			}
			else
			{
				SoundManager.instance.PlayUISound(SoundManager.SoundType.effect,SoundManager.effectSoundName.btn_fail.ToString(),false);
				// The warning colour is a red of (254, 9, 55).
				inputText.label.color = new Color(254F/255F, 9F / 255F, 55F / 255F, 1F);
				inputText.label.text = string.Format(LangPack.Get("pupup_timemachine_input_warning"),UserRecord.huntingRecord.maxStageLv);
			}
		}
		else
		{
			SoundManager.instance.PlayUISound(SoundManager.SoundType.effect,SoundManager.effectSoundName.btn_fail.ToString(),false);
			inputText.label.color = new Color(254F/255F, 9F / 255F, 55F / 255F, 1F);
			inputText.label.text = string.Format(LangPack.Get("pupup_timemachine_input_warning"),UserRecord.huntingRecord.maxStageLv);
		}
	}

	public override void OnClickCancel ()
	{
		base.OnClickCancel ();

		Time.timeScale = 1F;
	}
}
