/*
 * Runs the options menu panel: it scales in and fades its backdrop on show, scales out on hide,
 * and cross-fades between a logo widget and a credit widget. Update drives both the show/hide
 * animation and the logo/credit transition each frame, using timers that ShowUI and HideUI reset
 * or start. Button handlers play a click sound, mostly return the panel to the logo, and then act:
 * cloud save or load, purchase restore, language, music and sound toggles, leaderboards,
 * achievements or opening an external page. A language change also refreshes MainUI so its titles
 * follow.
 */
using UnityEngine;
using ChartboostSDK;
using SA.Common.Pattern;
using System.Collections;
using System.Collections.Generic;

public class MenuUI : baseUI {
	public enum MenuState {
		Logo,
		Credit
	}

	public UISprite langButton;
	public UIButton bgmButton;
	public UIButton soundButton;

	public UIPopupList langCombo;

	public GameObject restoreButton;
	public Transform moreGameButton;

	public UIWidget logo;
	public UIWidget credit;
 
	/// <summary>
	/// Length in seconds of a logo/credit cross-fade; the first half fades the outgoing widget out
	/// and the second half fades the incoming one in.
	/// </summary>
	float stateChangeTime = 0.6f;
	MenuState currentState;
	float stateChangeTimer;
	bool changeState;

	public float m_showAnimTime = 0.3f;
	bool m_showAnim;
	float m_showAnimTimer;
	
	public float m_hideAnimTime = 0.3f;
	bool m_hideAnim;
	float m_hideAnimTimer;
	
	public UISprite backGround;
	public Transform boxArea;
	public Transform rightButtonArea;

	/// <summary>
	/// Set once the first interstitial is requested and never cleared in this class, so the menu
	/// requests at most one ad per MenuUI lifetime.
	/// </summary>
	bool isShowAd;

	/// <summary>
	/// Android and the Windows editor hide the restore-purchases button and move the right-hand
	/// buttons into its space; other platforms show the button.
	/// </summary>
	public void Awake() {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor) {
			restoreButton.SetActive (false);
			rightButtonArea.localPosition = Vector3.zero;
			moreGameButton.localPosition = new Vector3 (99, 33);
		}
		else {
			restoreButton.SetActive (true);
			rightButtonArea.localPosition = new Vector3 (0, -83);
			moreGameButton.localPosition = new Vector3 (-101, -50);
		}
	}

	/// <summary>
	/// Resets to the logo view at full opacity and restarts the show animation from zero scale.
	/// </summary>
	public override void ShowUI(params object[] param) {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		
		base.ShowUI (param);
		
		logo.alpha = 1.0f;
		credit.alpha = 0f;
		currentState = MenuState.Logo;
		
		credit.GetComponent<UIWidget>().alpha = 0f;
		
		InitShowAndHideAnim ();
		
		_UpdateButtons ();
	}

	public IEnumerator ShowAD() {
		yield return null;
	}
	
	/// <summary>
	/// Does not hide right away: it only starts the hide animation, and Update calls base.HideUI
	/// once that animation is far enough along.
	/// </summary>
	public override void HideUI()
	{
		m_showAnim = false;
		m_hideAnim = true;
		
		OpenClikManager.instance.Hide ();
	}
	
	void Update () {
		// For the show animation, progress is clamped to 1, the scale follows a cubic ease-in-out
		// and the backdrop fades up to 0.7 alpha.
		if(m_showAnim) {
			m_showAnimTimer += Time.deltaTime;
			
			float value = m_showAnimTimer / m_showAnimTime;
			value = (value <= 1.0f) ? value : 1.0f;
			
			boxArea.localScale = Vector3.one * Easing.EaseInOut(value, EasingType.Cubic);
			backGround.alpha = 0.7f * value;
	
			if(m_showAnimTimer >= m_showAnimTime) {
				m_showAnim=false;

				// When the show animation ends, an interstitial is requested on iPhone or Android,
				// unless one was already requested or a hide has started.
				if(!isShowAd && !m_hideAnim) {
					if(Application.platform == RuntimePlatform.IPhonePlayer) {
						OpenClikManager.instance.Show(OpenClikManager.AdType.Interstitial);
					}
					else if(Application.platform == RuntimePlatform.Android) {
						Chartboost.showInterstitial(CBLocation.Default);
					}
					isShowAd = true;
				}
			}
		}
		else if(m_hideAnim) {
			m_hideAnimTimer += Time.deltaTime;
			float value = m_hideAnimTimer / m_hideAnimTime;
			
			value = (value <= 1.0f) ? value : 1.0f;
			
			boxArea.localScale = Vector3.one * Easing.EaseInOut(1.0f-value, EasingType.Cubic);
			backGround.alpha = 0.7f * (1.0f - value);
			
			// The panel is hidden at 80% of the hide time (0.24 s with the default 0.3 s), before
			// the scale reaches zero.
			if(value>=0.8f) {
				base.HideUI();
			}
		}
		
		_UpdateChangeState();
	}
	
	/// <summary>
	/// Must run before the show animation starts: it zeroes both timers and clears m_hideAnim,
	/// which cancels any hide in progress.
	/// </summary>
	public void InitShowAndHideAnim()
	{
		m_showAnim = true;
		m_hideAnim = false;
		
		m_showAnimTimer=0.0f;
		m_hideAnimTimer=0.0f;

		backGround.alpha = 0f;
		boxArea.localScale = Vector3.zero;
	}
	
#region BUTTON_ACTION
	public void OnClickClose() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		HideUI();
	}
#endregion
#region ETC
	/// <summary>
	/// Matches the language button sprite, the combo selection and the music/sound sprites to the
	/// current settings. The index for each language must match the order of langCombo.items and
	/// the cases in OnClickLang; a language with no case falls back to English at index 0.
	/// </summary>
	void _UpdateButtons() {
		string spriteName = "btn_english";
		int index = 0;
		switch (LangPack.langType) {
		case LangPack.LangType.ENG:
			spriteName = "btn_english";
			index = 0;
			break;
		case LangPack.LangType.KOR:
			spriteName = "btn_korean";
			index = 1;
			break;
		case LangPack.LangType.POR:
			spriteName = "btn_portuguese";
			index = 2;
			break;
		case LangPack.LangType.SPA:
			spriteName = "btn_spanish";
			index = 3;
			break;
		case LangPack.LangType.JPN:
			spriteName = "btn_japanese";
			index = 4;
			break;
		case LangPack.LangType.CHA:
			spriteName = "btn_chinese";
			index = 5;
			break;
		}
		langButton.spriteName = spriteName;
		langCombo.value = langCombo.items[index];
		bgmButton.normalSprite = PlayerPrefsManager.IsOnMusic () ? "btn_bgm_on" : "btn_bgm_off";
		soundButton.normalSprite = PlayerPrefsManager.IsOnSFX () ? "btn_sound_on" : "btn_sound_off";
	}
	/// <summary>
	/// Starts a cross-fade only when the target differs from the current state. The timer is reset
	/// only if it has already run its full length, so switching again mid-fade keeps the elapsed
	/// time and fades toward the new target.
	/// </summary>
	void _ChangeState(MenuState state) {
		if (currentState != state) {
			if (stateChangeTimer >= stateChangeTime)
				stateChangeTimer = 0.0f;

			currentState = state;
			changeState = true;
		}
	}
	/// <summary>
	/// Advances the cross-fade. With stateChangeTime 0.6 and a timer of 0.45, value is 0.75, so for
	/// Credit the credit alpha becomes sineIn(0.5). Once the timer reaches the full length, the
	/// alphas snap to their final values and the timer resets.
	/// </summary>
	void _UpdateChangeState() {
		if (changeState) {
			stateChangeTimer += Time.deltaTime;
			if (stateChangeTimer < stateChangeTime) {
				float value = stateChangeTimer / stateChangeTime;

				switch (currentState) {
				case MenuState.Logo:
					if (value <= 0.5f) {
						credit.alpha = (1.0f - Ease.sineOut (value / 0.5f));
					} else {
						logo.alpha = Ease.sineIn ((value - 0.5f) / 0.5f);
					}
					break;
				case MenuState.Credit:
					if (value <= 0.5f) {
						logo.alpha = (1.0f - Ease.sineOut (value / 0.5f));
					} else {
						credit.alpha = Ease.sineIn ((value - 0.5f) / 0.5f);
					}
					break;
				}
			} else {
				switch (currentState) {
				case MenuState.Logo:
					logo.alpha = 1.0f;
					credit.alpha = 0.0f;
					break;
				case MenuState.Credit:
					logo.alpha = 0.0f;
					credit.alpha = 1.0f;
					break;
				}
				changeState = false;
				stateChangeTimer = 0.0f;
			}
		}
	}
#endregion
#region 버튼
	public void OnClickCloudBackup() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		// On failure the popup shows the string passed back by the save callback; on success it
		// shows the localized message.
		Singleton<CloudManager>.Instance.SaveData(UserRecord.ExportData(), delegate(bool success, string data) {
			if(!success) {
				PopupUI.ShowInfoPopup(string.Empty, data, null, null, MainUI.Instance.transform);
			}
			else {
				PopupUI.ShowInfoPopup(string.Empty, LangPack.Get ("save_success"), null, null, MainUI.Instance.transform);
			}
		});
		_ChangeState(MenuState.Logo);
	}
	public void OnClickDataRestore() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		// Success and failure are both passed to UserRecord.RestoreData, which decides how to
		// handle each.
		Singleton<CloudManager>.Instance.LoadData(delegate(bool success, string data) {
			UserRecord.RestoreData(success, data);
		});
		_ChangeState(MenuState.Logo);
	}
	public void OnClickEmail() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		_ChangeState(MenuState.Logo);
		Application.OpenURL("mailto:support@garvovik.example");
	}
	public void OnClickPurchaseRestore() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		// The handler removes itself when the restore finishes and then refreshes all UI through
		// UIManager.
		UM_InAppPurchaseManager.Client.OnRestoreFinished += UM_InAppPurchaseManager_OnPurchasesRestoreFinishedAction;
		UM_InAppPurchaseManager.Client.RestorePurchases();
		_ChangeState(MenuState.Logo);
	}
	void UM_InAppPurchaseManager_OnPurchasesRestoreFinishedAction (UM_BaseResult obj) {
		UM_InAppPurchaseManager.Client.OnRestoreFinished -= UM_InAppPurchaseManager_OnPurchasesRestoreFinishedAction;
		Singleton<UIManager>.Instance.UpdateUI ();
	}
	public void OnClickFacebook() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		_ChangeState(MenuState.Logo);
		Application.OpenURL("https://www.facebook.com/garvovik");
	}
	public void OnClickMoreGame() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		_ChangeState(MenuState.Logo);
		Application.OpenURL("http://garvovikmoregames.example/");
	}
	public void OnClickCredit() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		_ChangeState (MenuState.Credit);
	}
	public void OnClickReview() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		_ChangeState(MenuState.Logo);
		
		if (Application.platform == RuntimePlatform.Android)
			Application.OpenURL ("market://details?id=com.syrolorandroid.hunterage");
		else
			Application.OpenURL ("http://itunes.apple.com/app/id1093680884?mt=8");
	}
	public void OnClickLang() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		_ChangeState(MenuState.Logo);
		// Maps the selected combo item back to a language by its position; these cases must keep
		// the order used in _UpdateButtons.
		switch (langCombo.items.IndexOf (langCombo.value)) {
		case 0:
			LangPack.ChangeLangType(LangPack.LangType.ENG);
			break;
		case 1:
			LangPack.ChangeLangType(LangPack.LangType.KOR);
			break;
		case 2:
			LangPack.ChangeLangType(LangPack.LangType.POR);
			break;
		case 3:
			LangPack.ChangeLangType(LangPack.LangType.SPA);
			break;
		case 4:
			LangPack.ChangeLangType(LangPack.LangType.JPN);
			break;
		case 5:
			LangPack.ChangeLangType(LangPack.LangType.CHA);
			break;
		}
		_UpdateButtons ();
		// Refresh redraws MainUI's titles and grid in the new language.
		MainUI.Instance.Refresh ();
	}
	public void OnClickBGM() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		_ChangeState(MenuState.Logo);
		PlayerPrefsManager.ToggleMusic ();
		_UpdateButtons ();
	}
	public void OnClickSound() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		_ChangeState(MenuState.Logo);
		PlayerPrefsManager.ToggleSound();
		_UpdateButtons ();
	}
	
	public void OnClickRank() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		// When not connected, this only starts a connection, so the leaderboard opens on a later
		// tap once ConnectionSate reads CONNECTED.
		if (Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
			Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardUI ("rank");
		} else {
			Singleton<UM_GameServiceManager>.Instance.Connect ();
		}
		_ChangeState(MenuState.Logo);
	}
	public void OnClickArchement() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		// Works like OnClickRank: without a connection it only connects and does not open the
		// achievements screen.
		if (Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
			Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI ();
		} else {
			Singleton<UM_GameServiceManager>.Instance.Connect ();
		}
		_ChangeState(MenuState.Logo);
	}
#endregion
}
