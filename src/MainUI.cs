/*
 * Drives the main screen: a tab bar whose states (upgrade, equip, quest, skill, shop) choose a
 * title, an icon and an item list for the shared grid, plus a free-reward ad button with a
 * ten-minute cooldown. ShowUI reads the last ad time from PlayerPrefs and then enters
 * hunter_upgrade. Each tab click goes through _ChangeUIState into _ChangeSubState and then
 * _UpdateScrollView, which builds the list from the static tables in _GetListItem. mState and
 * mSubState also serve as indices into the buttons and subButtons arrays. LateUpdate handles the
 * Escape key and refreshes the cooldown display every frame.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using SA.Common.Pattern;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

public class MainUI : baseUI {
	/// <summary>
	/// Values are used as indices into buttons (hunter_upgrade is 0, shop is 6), so buttons needs
	/// one entry per value before none, in this order.
	/// </summary>
	public enum UIState {
		hunter_upgrade,
		jeff_upgrade,
		hunter_equip,
		jeff_equip,
		quest,
		skill,
		shop,
		none
	}

	/// <summary>
	/// weapon (0) and armor (1) are used as indices into subButtons and subButtonTexts.
	/// </summary>
	public enum UISubState {
		weapon,
		armor,
		none
	}

	private static MainUI mInstance;
	/// <summary>
	/// Returns the instance stored by Awake; if it is read before Awake runs, it searches the scene
	/// once and caches what it finds.
	/// </summary>
	public static MainUI Instance {
		get {
			if (mInstance == null) {
				mInstance = Object.FindObjectOfType(typeof(MainUI)) as MainUI;
			}

			return mInstance;
		}
	}
	
	#region ==============Variable==============
	UIState mState = UIState.none;
	UISubState mSubState = UISubState.none;
	public UIButton[] buttons;
	public UIButton[] subButtons;
	public UISprite[] subButtonTexts;
	
	public GameObject subMenu;
	public GameObject titleObj;
	public UILabel titleLabel;
	
	public MenuUI menuUI;
	public UserInfoUI userInfoUI;
	public HAGrid gridUI;
	public ScreenEffect screenEffect;
	
	public GameObject beer;
	public UISprite ha_Icon;

	public SkeletonAnimation freeBtn;
	/// <summary>
	/// Time the last free-reward ad was completed, saved under the mShowTimeForAD key in
	/// yyyyMMddHHmmss form.
	/// </summary>
	System.DateTime mShowTimeForAD;
	/// <summary>
	/// Milliseconds left in the ten-minute cooldown: the last ad time plus ten minutes, minus
	/// Timef.time, both converted from ticks. It goes negative once the cooldown has passed; an ad
	/// finished 3 min 25 s ago gives 395000.
	/// </summary>
	public long remainADTime { get { return ((mShowTimeForAD.AddMinutes (10).Ticks / System.TimeSpan.TicksPerMillisecond) - (Timef.time.Ticks / System.TimeSpan.TicksPerMillisecond)); } }

	public UILabel remainADTimeText;
	#endregion
	
	#region ==============Property==============
	public UIState State {
		get {
			return mState;
		}
	}
	#endregion
	
	#region ==============Function==============
	// Use this for initialization
	void Awake() {
		mInstance = this;
	}

	public override void ShowUI(params object[] param) {
		// When nothing is stored, a fixed fallback timestamp is parsed. The invariant culture
		// keeps this parse and the writes in OnClickFree in the same format on every device
		// locale.
		mShowTimeForAD = System.DateTime.ParseExact (PlayerPrefs.GetString ("mShowTimeForAD", "19700101120000"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
		Debug.Log ("mShowTimeForAD : " + mShowTimeForAD);

		base.ShowUI (param);
		menuUI.HideUI();
		userInfoUI.ShowUI ();
		
		screenEffect.Init();

		// The beer object is shown only while the inapp_buster product is owned.
		beer.SetActive(UM_InAppPurchaseManager.Client.IsProductPurchased(ProductData.ProductID.inapp_buster.ToString()));
		_UpdateFreeButton ();
		// Entering the first tab also moves mState away from none, which turns on the Escape
		// handling in LateUpdate.
		_ChangeUIState(UIState.hunter_upgrade);
	}

	#region ButtonAction
	public void OnClickHunterUpgrade() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		_ChangeUIState(UIState.hunter_upgrade);
	}
	
	public void OnClickJeffUpgrade() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		_ChangeUIState(UIState.jeff_upgrade);
	}
	
	public void OnClickHunterEquip() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		_ChangeUIState(UIState.hunter_equip);
	}
	
	public void OnClickJeffEquip() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		_ChangeUIState(UIState.jeff_equip);
	}
	
	public void OnClickQuest() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		_ChangeUIState(UIState.quest);
	}
	
	public void OnClickSkill() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		_ChangeUIState(UIState.skill);
	}
	
	public void OnClickShop() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		_ChangeUIState(UIState.shop);
	}
	
	public void OnClickWeapon() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		_ChangeSubState(UISubState.weapon);
	}
	
	public void OnClickArmor() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);
		_ChangeSubState(UISubState.armor);
	}
	#endregion
	
	/// <summary>
	/// Switches tabs. It re-enables the previous tab button, sets the title and icon for the new
	/// tab, disables the new tab's button, stores mState and then calls _ChangeSubState, which
	/// rebuilds the list. mState must be assigned before that call because _GetListItem reads it.
	/// Equip tabs always start on the weapon sub-tab; the other tabs use none, which hides the
	/// sub-menu and shows the title.
	/// </summary>
	void _ChangeUIState(UIState state) {
		if(mState != UIState.none) {
			buttons[(int)mState].isEnabled = true;
		}
		
		UISubState subState = UISubState.none;
		switch(state) {
		// Equip tabs set no title text because titleObj is hidden while the sub-menu is shown.
		case UIState.hunter_equip:
			subState = UISubState.weapon;
			ha_Icon.gameObject.SetActive(true);
			ha_Icon.spriteName = "icon_hunter";
			break;
		case UIState.jeff_equip:
			subState = UISubState.weapon;
			ha_Icon.gameObject.SetActive(true);
			ha_Icon.spriteName = "icon_jeff";
			break;
		case UIState.hunter_upgrade:
			titleLabel.text = string.Format(LangPack.Get("upgrade_title"), HunterTable.hunterList[0].name);
			ha_Icon.gameObject.SetActive(true);
			ha_Icon.spriteName = "icon_hunter";
			break;
		case UIState.jeff_upgrade:
			titleLabel.text = string.Format(LangPack.Get("upgrade_title"), HunterTable.hunterList[1].name);
			ha_Icon.gameObject.SetActive(true);
			ha_Icon.spriteName = "icon_jeff";
			break;
		case UIState.quest:
			titleLabel.text = LangPack.Get("quest_title");
			ha_Icon.gameObject.SetActive(false);
			break;
		case UIState.shop:
			titleLabel.text = LangPack.Get("shop_title");
			ha_Icon.gameObject.SetActive(false);
			break;
		case UIState.skill:
			titleLabel.text = LangPack.Get("skill_title");
			ha_Icon.gameObject.SetActive(false);
			break;
		}
		
		// The upgrade tabs keep their buttons enabled, so clicking the active upgrade tab again
		// rebuilds its list instead of being blocked.
		if(state != UIState.none && state != UIState.hunter_upgrade && state != UIState.jeff_upgrade) {
			buttons[(int)state].isEnabled = false;
		}
		
		mState = state;
		
		_ChangeSubState(subState);
	}
	
	/// <summary>
	/// Follows the same pattern as _ChangeUIState for the weapon/armor sub-tabs. It re-enables the
	/// old button, swaps the two label sprites so the active one uses the on sprite, disables the
	/// new button and rebuilds the grid.
	/// </summary>
	void _ChangeSubState(UISubState subState) {
		if(mSubState != UISubState.none) {
			subButtons[(int)mSubState].isEnabled = true;
		}
		
		switch(subState) {
		case UISubState.none:
			subMenu.SetActive(false);
			titleObj.SetActive(true);
			break;
		case UISubState.weapon:
			subMenu.SetActive(true);
			titleObj.SetActive(false);
			subButtonTexts[0].spriteName = "btn_weapon";
			subButtonTexts[1].spriteName = "btn_clothes_off";
			break;
		case UISubState.armor:
			subMenu.SetActive(true);
			titleObj.SetActive(false);
			subButtonTexts[0].spriteName = "btn_weapon_off";
			subButtonTexts[1].spriteName = "btn_clothes";
			break;
		}
		
		if(subState != UISubState.none) {
			subButtons[(int)subState].isEnabled = false;
		}
		
		mSubState = subState;
		
		_UpdateScrollView();
	}
	/// <summary>
	/// Builds the sorted item list for the current mState and mSubState, and returns through index
	/// the position of the equipped weapon or armor. index is Index % 100 of the matching entry, so
	/// an equipped item whose Index is 105 gives 5. It stays 0 when nothing matches and in every
	/// non-equip tab.
	/// </summary>
	List<HADataBase> _GetListItem(out int index) {
		List<HADataBase> list = new List<HADataBase> ();
		index = 0;
		switch (mState) {
		case UIState.hunter_equip:
			if(mSubState == UISubState.weapon) {
				foreach(KeyValuePair<int, WeaponData> weapon in WeaponTable.weaponList) {
					list.Add(weapon.Value);
					if(UserRecord.hunterRecord.equipWeapon == weapon.Value.weaponID) {
						index = weapon.Value.Index % 100;
					}
				}
			}
			else {
				foreach(KeyValuePair<int, ArmorData> armor in ArmorTable.armorList) {
					list.Add(armor.Value);
					if(UserRecord.hunterRecord.equipArmor == armor.Value.armorID) {
						index = armor.Value.Index % 100;
					}
				}
			}
			break;
		case UIState.jeff_equip:
			if(mSubState == UISubState.weapon) {
				foreach(KeyValuePair<int, WeaponData> weapon in WeaponTable.weaponList) {
					list.Add(weapon.Value);
					if(UserRecord.jeffRecord.equipWeapon == weapon.Value.weaponID) {
						index = weapon.Value.Index % 100;
					}
				}
			}
			else {
				foreach(KeyValuePair<int, ArmorData> armor in ArmorTable.armorList) {
					list.Add(armor.Value);
					if(UserRecord.jeffRecord.equipArmor == armor.Value.armorID) {
						index = armor.Value.Index % 100;
					}
				}
			}
			break;
		case UIState.hunter_upgrade:
			foreach (KeyValuePair<ProductData.ProductID, ProductData> product in ProductTable.productList) {
				// The hunter upgrade list leaves out upgrade_attack_speed, and the jeff list below
				// leaves out upgrade_lucky; apart from that, both show every item_upgrade product.
				if(product.Value.productType == ProductData.ProductType.item_upgrade && product.Key != ProductData.ProductID.upgrade_attack_speed) {
					list.Add(product.Value);
				}
			}
			break;
		case UIState.jeff_upgrade:
			foreach (KeyValuePair<ProductData.ProductID, ProductData> product in ProductTable.productList) {
				if(product.Value.productType == ProductData.ProductType.item_upgrade && product.Key != ProductData.ProductID.upgrade_lucky) {
					list.Add(product.Value);
				}
			}
			break;
		case UIState.quest:
			for(int i=0; i<QuestTable.questList.Count; i++) {
				list.Add(QuestTable.questList[i]);
			}
			break;
		case UIState.skill:
			foreach (KeyValuePair<ProductData.ProductID, ProductData> product in ProductTable.productList) {
				if(product.Value.productType == ProductData.ProductType.skill_upgrade) {
					list.Add(product.Value);
				}
			}
			break;
		case UIState.shop:
			foreach (KeyValuePair<ProductData.ProductID, ProductData> product in ProductTable.productList) {
				// The shop lists in-app and ad products, dropping any that the store client
				// reports as already purchased.
				if(product.Value.productType == ProductData.ProductType.Inapp || product.Value.productType == ProductData.ProductType.ad) {
					if(!UM_InAppPurchaseManager.Client.IsProductPurchased(product.Value.productID.ToString())) {
						list.Add(product.Value);
					}
				}
			}
			break;
		}
		
		// Sorts by Index in ascending order; List.Sort is not stable, so entries with equal Index
		// may come out in any order.
		list.Sort((x, y) => {
			if(x.Index > y.Index) {
				return 1;
			}
			else if(x.Index < y.Index) {
				return -1;
			}
			else {
				return 0;
			}
		});
		
		return list;
	}
	/// <summary>
	/// Rebuilds the grid and passes the equipped position minus one, clamped at zero: index 5 gives
	/// 4, and index 0 gives 0.
	/// </summary>
	void _UpdateScrollView () {
		int index;
		List<HADataBase> list = _GetListItem (out index);
		gridUI.UpdateList(list, Mathf.Max(index-1, 0));
	}
	
	public void OnClickMenu() {
		menuUI.ShowUI ();
	}
	
	/// <summary>
	/// Escape works only after ShowUI has picked a tab. Each press closes one layer: the top popup
	/// first, then the open menu, and only after that does it ask to quit.
	/// </summary>
	void LateUpdate() {
		if(mState != UIState.none && Input.GetKeyDown(KeyCode.Escape)) {
			if(PopupUI.popupStack.Count > 0) {
				PopupUI.HidePopup ();
			} else if(menuUI.gameObject.activeSelf) {
				menuUI.OnClickClose();
			} else {
				PopupUI.ShowYesNoPopup(string.Empty, LangPack.Get("popup_exit"), delegate () {
					Application.Quit ();
				}, null, this.transform);
			}
		}

		// Runs every frame so the countdown text ticks and the button comes back as soon as the
		// cooldown ends.
		_UpdateFreeButton ();
	}
	
	/// <summary>
	/// Re-applies the localized titles and the purchase state after a language or data change. It
	/// hands new data to the grid through UpdateData instead of UpdateList and ignores the equipped
	/// index from _GetListItem.
	/// </summary>
	public void Refresh() {
		switch (mState) {
		case UIState.hunter_upgrade:
			titleLabel.text = string.Format(LangPack.Get("upgrade_title"), HunterTable.hunterList[0].name);
			break;
		case UIState.jeff_upgrade:
			titleLabel.text = string.Format(LangPack.Get("upgrade_title"), HunterTable.hunterList[1].name);
			break;
		case UIState.quest:
			titleLabel.text = LangPack.Get("quest_title");
			break;
		case UIState.shop:
			titleLabel.text = LangPack.Get("shop_title");
			break;
		case UIState.skill:
			titleLabel.text = LangPack.Get("skill_title");
			break;
		}
		
		userInfoUI.UpdateUI (UserInfoUI.UserInfoType.All);
		beer.SetActive(UM_InAppPurchaseManager.Client.IsProductPurchased(ProductData.ProductID.inapp_buster.ToString()));
		int index;
		gridUI.UpdateData(_GetListItem (out index));
	}
	#endregion
	/// <summary>
	/// Prefers the rewarded video when it is ready and falls back to the GameSystem interstitial;
	/// if neither is ready, it only posts a message. The rewarded path gives the reward only when
	/// the result is Finished, while the interstitial path gives it whenever its callback runs.
	/// Both paths store the current time, which starts the ten-minute cooldown through
	/// remainADTime.
	/// </summary>
	public void OnClickFree() {
		SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString (), false);

		if(Advertisement.IsReady() || Singleton<GameSystem>.Instance.IsInterstisialsAdReady) {
			if(Advertisement.IsReady()) {
				ShowOptions options = new ShowOptions();
				options.resultCallback = delegate(ShowResult result) {
					if(result == ShowResult.Finished) {
						mShowTimeForAD = Timef.time;
						// Saved in the same format and culture that ShowUI parses, so the cooldown
						// survives a restart.
						PlayerPrefs.SetString ("mShowTimeForAD", mShowTimeForAD.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));

						SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_buy.ToString (), false);
						UserRecord.wealthRecord.IncreaseWealth(0, 0, 1, "1");
						UserRecord.huntingRecord.adShowCount = UserRecord.huntingRecord.adShowCount + 1;
						_UpdateFreeButton();
					}
				};

				Advertisement.Show ("rewardedVideoZone", options);
				return;
			}
			else if(Singleton<GameSystem>.Instance.IsInterstisialsAdReady) {
				Singleton<GameSystem>.Instance.ShowInterstitialAd (delegate(){
					mShowTimeForAD = Timef.time;
					PlayerPrefs.SetString ("mShowTimeForAD", mShowTimeForAD.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));

					SoundManager.instance.PlayUISound (SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_buy.ToString (), false);
					UserRecord.wealthRecord.IncreaseWealth(0, 0, 1, "1");
					UserRecord.huntingRecord.adShowCount = UserRecord.huntingRecord.adShowCount + 1;
					_UpdateFreeButton();
				});
			}
		}
		else {
			Singleton<UIManager>.Instance.wallUI.messageUI.AddMessage(MessageUI.MessageType.Hunter, LangPack.Get("ads_not_ready"));
		}
	}

	/// <summary>
	/// Uses the active state of remainADTimeText as the cooldown flag. On entering the cooldown it
	/// shows the timer, switches the button skin to free_off and disables its collider; once
	/// remainADTime is zero or less, it undoes all three.
	/// </summary>
	void _UpdateFreeButton() {
		if (!remainADTimeText.gameObject.activeSelf) {
			if (remainADTime > 0) {
				remainADTimeText.gameObject.SetActive (true);
				freeBtn.skeleton.SetSkin ("free_off");
				freeBtn.GetComponent<BoxCollider2D> ().enabled = false;
				_UpdateRemainTimeText ();
			}
		}
		else {
			if (remainADTime <= 0) {
				remainADTimeText.gameObject.SetActive (false);
				freeBtn.skeleton.SetSkin ("free");
				freeBtn.GetComponent<BoxCollider2D> ().enabled = true;
			} else {
				_UpdateRemainTimeText ();
			}
		}
	}
	/// <summary>
	/// Splits the remaining milliseconds into minutes and seconds: 395000 gives minute 6 and second
	/// (395000 - 360000) / 1000 = 35, shown as 06 : 35.
	/// </summary>
	void _UpdateRemainTimeText() {
		int minute = (int)(remainADTime / 1000 / 60);
		int second = (int)((remainADTime - minute * 60L * 1000L) / 1000);
		remainADTimeText.text = string.Format("{0:d2} : {1:d2}", minute, second);
	}
}
