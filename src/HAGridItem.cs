/*
 * Turns one row's data into labels and a button, then carries out the click. SetData stores a
 * weapon, armor, quest or product, and Refresh derives the labels and button state from the user
 * records, using Jeff's record on his tabs and the hunter's otherwise. OnClickButton dispatches on
 * the same data type. For equipment, upgrades and quests, it re-checks ownership, locks, levels
 * and wealth itself instead of relying on the button state. Each successful change ends in
 * _Changed, and in-app purchases and ads pay only inside the callbacks they pass out.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using SA.Common.Pattern;

/// <summary>
/// One row of the main UI's list: the item's name, its level or owned/equipped/locked state, its price
/// and its button, which equips or buys the item, upgrades, levels a skill, opens the time machine,
/// buys in the shop, shows an ad for its reward or claims a quest reward.
/// </summary>
public class HAGridItem : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel infoLabel;
	public UILabel priceLabel;
	public UIButton button;
	public UILabel buttonLabel;

	/// <summary>
	/// Any type other than the four handled leaves both Refresh and clicks without effect.
	/// </summary>
	HADataBase mData;

	public void SetData(HADataBase data)
	{
		mData = data;
		Refresh();
	}

	/// <summary>The hunter of the open tab.</summary>
	UserRecord.HunterRecord _Hunter()
	{
		MainUI.UIState state = MainUI.Instance.State;
		// Only the jeff_upgrade and jeff_equip tabs select Jeff; every other tab reads the
		// hunter's record.
		return (state == MainUI.UIState.jeff_upgrade || state == MainUI.UIState.jeff_equip) ? UserRecord.jeffRecord : UserRecord.hunterRecord;
	}

	int _ProductLevel(ProductData product)
	{
		UserRecord.HunterRecord hunter = _Hunter();
		// Attack, HP and recovery read the tab's hunter, lucky and attack speed share specialLv,
		// and the three skill upgrades read the inventory record. Any other product counts as
		// level 0.
		switch (product.productID)
		{
		case ProductData.ProductID.upgrade_attack:			return hunter.attackLv;
		case ProductData.ProductID.upgrade_hp:				return hunter.healthLv;
		case ProductData.ProductID.upgrade_recovery_hp:		return hunter.recoveryLv;
		case ProductData.ProductID.upgrade_lucky:
		case ProductData.ProductID.upgrade_attack_speed:	return hunter.specialLv;
		case ProductData.ProductID.upgrade_weapon:			return UserRecord.inventoryRecord.weaponSkillLv;
		case ProductData.ProductID.upgrade_armor:			return UserRecord.inventoryRecord.armorSkillLv;
		case ProductData.ProductID.upgrade_wall:			return UserRecord.inventoryRecord.wallSkillLv;
		}
		return 0;
	}

	/// <summary>What the quest's goal counts, by quest type.</summary>
	long _QuestProgress(QuestData quest)
	{
		UserRecord.HuntingRecord hunting = UserRecord.huntingRecord;
		switch (quest.questType)
		{
		case QuestData.QuestType.hunting:		return hunting.GetHuntingCount(quest.targetID);
		// Boss hunts are counted under the fixed ID 1000, ignoring the quest's targetID.
		case QuestData.QuestType.hunting_boss:	return hunting.GetHuntingCount(1000);
		case QuestData.QuestType.collect:
			// targetID is read as a wealth type; any value outside the three counts as 0.
			switch ((UserRecord.WealthRecord.WealthType)quest.targetID)
			{
			case UserRecord.WealthRecord.WealthType.meet:		return UserRecord.wealthRecord.totalMeet;
			case UserRecord.WealthRecord.WealthType.gold:		return UserRecord.wealthRecord.totalGold;
			case UserRecord.WealthRecord.WealthType.god_stone:	return UserRecord.wealthRecord.totalGodStone;
			}
			return 0;
		// targetID 0 selects the hunter, and any other value selects Jeff.
		case QuestData.QuestType.level_up:		return (quest.targetID == 0 ? UserRecord.hunterRecord : UserRecord.jeffRecord).totalLv;
		case QuestData.QuestType.stage_clear:	return hunting.maxStageLv;
		case QuestData.QuestType.quest_clear:	return hunting.questClearCount;
		case QuestData.QuestType.ad_show:		return hunting.adShowCount;
		}
		return 0;
	}

	/// <summary>
	/// Lists only nonzero currencies with thousands separators: (0, 1500, 2) gives "gold 1,500 god
	/// stone 2", and all zero gives an empty string.
	/// </summary>
	static string _Price(long meet, long gold, long godStone)
	{
		string text = string.Empty;
		if (meet > 0) text += string.Format("meat {0:N0} ", meet);
		if (gold > 0) text += string.Format("gold {0:N0} ", gold);
		if (godStone > 0) text += string.Format("god stone {0:N0} ", godStone);
		return text.Trim();
	}

	void _Set(string name, string info, string price, string buttonKey, bool enable)
	{
		nameLabel.text = name;
		infoLabel.text = info;
		priceLabel.text = price;
		// A null key leaves the button caption empty.
		buttonLabel.text = buttonKey == null ? string.Empty : LangPack.Get(buttonKey);
		button.isEnabled = enable;
	}

	public void Refresh()
	{
		UserRecord.HunterRecord hunter = _Hunter();
		if (mData is WeaponData)
		{
			WeaponData weapon = (WeaponData)mData;
			_SetEquip(weapon.name, weapon.weaponID, hunter.equipWeapon, weapon.isLock, weapon.lockoffSkill, _Price(weapon.priceMeet, weapon.priceGold, weapon.priceGodStone));
		}
		else if (mData is ArmorData)
		{
			ArmorData armor = (ArmorData)mData;
			_SetEquip(armor.name, armor.armorID, hunter.equipArmor, armor.isLock, armor.lockoffSkill, _Price(armor.priceMeet, armor.priceGold, armor.priceGodStone));
		}
		else if (mData is QuestData)
		{
			QuestData quest = (QuestData)mData;
			int grade = UserRecord.huntingRecord.GetQuestGrade(quest.questID);
			// grade is the number of goals already claimed; past the last one the quest shows done
			// with its button off.
			if (grade >= quest.goal.Count)
			{
				_Set(quest.name, LangPack.Get("label_done"), string.Empty, null, false);
				return;
			}
			long progress = _QuestProgress(quest);
			int goal = quest.goal[grade].Get();
			// Progress is capped for display, so 130 toward 100 shows "100 / 100", and the claim
			// button turns on only once progress reaches the goal.
			_Set(quest.name, string.Format("{0:N0} / {1:N0}", Mathf.Min((int)progress, goal), goal),
				_Price(quest.rewardMeet[grade].Get(), quest.rewardGold[grade].Get(), quest.rewardGodStone[grade].Get()), "btn_claim", progress >= goal);
		}
		else if (mData is ProductData)
		{
			ProductData product = (ProductData)mData;
			switch (product.productType)
			{
			case ProductData.ProductType.Inapp:
				// The USD price is rounded up before formatting, so 0.99 is passed as 1, along
				// with a flag telling whether the language is Korean.
				_Set(product.name, product.desc, BillingManager.GetPriceText(Mathf.CeilToInt(product.priceUSD), LangPack.langType == LangPack.LangType.KOR), "btn_buy", true);
				return;
			case ProductData.ProductType.ad:
				_Set(product.name, product.desc, string.Format("+{0:N0}", product.takeValue), "btn_watch", true);
				return;
			}
			// The time machine has no level, so it always shows its fixed price and an enabled buy
			// button.
			if (product.productID == ProductData.ProductID.time_machine)
			{
				_Set(product.name, product.desc, _Price(product.priceMeet, product.priceGold, product.priceGodStone), "btn_buy", true);
				return;
			}
			int level = _ProductLevel(product);
			// Checked in the same order as _Upgrade: max level, then stage lock, then price; with
			// buyCount 10, a level-10 product shows max and no button.
			if (level >= product.buyCount)
				_Set(product.name, LangPack.Get("label_max"), string.Empty, null, false);
			else if (!product.isLockOff(level, UserRecord.huntingRecord.maxStageLv))
				_Set(product.name, string.Format(LangPack.Get("label_level"), level), string.Format(LangPack.Get("msg_locked_stage"), product.lockoffStage(level)), null, false);
			else
				_Set(product.name, string.Format(LangPack.Get("label_level"), level),
					_Price(product.GetPriceMeet(level), product.GetPriceGold(level), product.GetPriceGodStone(level)), "btn_upgrade", true);
		}
	}

	void _SetEquip(string name, int itemID, int equipped, bool isLock, int lockoffSkill, string price)
	{
		// Equipped wins over owned, and owned over locked; a locked row keeps its button on, and
		// the click answers with the lock message.
		if (itemID == equipped)
			_Set(name, LangPack.Get("btn_equipped"), string.Empty, null, false);
		else if (UserRecord.IsOwnedItem(_Hunter(), itemID))
			_Set(name, string.Empty, string.Empty, "btn_equip", true);
		else if (isLock)
			_Set(name, string.Format(LangPack.Get("msg_locked"), lockoffSkill), price, "btn_buy", true);
		else
			_Set(name, string.Empty, price, "btn_buy", true);
	}

	public void OnClickButton()
	{
		if (mData is WeaponData)
		{
			WeaponData weapon = (WeaponData)mData;
			_Equip(weapon.weaponID, weapon.isLock, weapon.lockoffSkill, weapon.priceMeet, weapon.priceGold, weapon.priceGodStone);
		}
		else if (mData is ArmorData)
		{
			ArmorData armor = (ArmorData)mData;
			_Equip(armor.armorID, armor.isLock, armor.lockoffSkill, armor.priceMeet, armor.priceGold, armor.priceGodStone);
		}
		else if (mData is QuestData)
		{
			_ClaimQuest((QuestData)mData);
		}
		else if (mData is ProductData)
		{
			ProductData product = (ProductData)mData;
			switch (product.productType)
			{
			case ProductData.ProductType.Inapp:	_BuyInapp(product);	break;
			case ProductData.ProductType.ad:	_ShowAd(product);	break;
			// Every product type other than in-app and ad goes to _Upgrade, the time machine
			// included.
			default:							_Upgrade(product);	break;
			}
		}
	}

	void _Sound(SoundManager.effectSoundName sound)
	{
		SoundManager.instance.PlayUISound(SoundManager.SoundType.effect, sound.ToString(), false);
	}

	void _Message(string text)
	{
		Singleton<UIManager>.Instance.wallUI.messageUI.AddMessage(MessageUI.MessageType.Hunter, text);
	}

	/// <summary>Saves the records and refreshes the HUD, the grid and the hunters.</summary>
	void _Changed()
	{
		UserRecord.SaveData();
		Singleton<UIManager>.Instance.UpdateUI();
	}

	/// <summary>
	/// SpendWealth decides success; this method gives the buy or fail feedback itself, so callers
	/// only check the result.
	/// </summary>
	bool _Spend(long meet, long gold, long godStone)
	{
		if (UserRecord.wealthRecord.SpendWealth(meet, gold, godStone))
		{
			_Sound(SoundManager.effectSoundName.btn_buy);
			return true;
		}
		_NotEnough();
		return false;
	}

	void _NotEnough()
	{
		_Sound(SoundManager.effectSoundName.btn_fail);
		_Message(LangPack.Get("msg_not_enough"));
	}

	void _Equip(int itemID, bool isLock, int lockoffSkill, long meet, long gold, long godStone)
	{
		UserRecord.HunterRecord hunter = _Hunter();
		// Ownership is tested before the lock, so an owned item equips even when isLock is set.
		if (UserRecord.IsOwnedItem(hunter, itemID))
		{
			_Sound(SoundManager.effectSoundName.main_btn);
			hunter.EquipItem(itemID);
		}
		else if (isLock)
		{
			_Message(string.Format(LangPack.Get("msg_locked"), lockoffSkill));
			return;
		}
		else if (_Spend(meet, gold, godStone))
		{
			UserRecord.BuyItem(hunter, itemID);
		}
		else
		{
			// A failed spend returns before _Changed, so nothing is saved; _Spend has already told
			// the player.
			return;
		}
		_Changed();
	}

	void _Upgrade(ProductData product)
	{
		if (product.productID == ProductData.ProductID.time_machine)
		{
			// The popup spends the price; the row only opens it when the price can be paid.
			if (!UserRecord.wealthRecord.CheckWealth(product.priceMeet, product.priceGold, product.priceGodStone))
			{
				_NotEnough();
				return;
			}
			_Sound(SoundManager.effectSoundName.main_btn);
			PopupUI.ShowTimeMachinePopup(MainUI.Instance.transform);
			return;
		}
		// The level is read again at click time and checked in the order Refresh displays, so a
		// stale row cannot upgrade past buyCount or a stage lock.
		int level = _ProductLevel(product);
		if (level >= product.buyCount)
		{
			_Message(LangPack.Get("msg_max_level"));
			return;
		}
		if (!product.isLockOff(level, UserRecord.huntingRecord.maxStageLv))
		{
			_Message(string.Format(LangPack.Get("msg_locked_stage"), product.lockoffStage(level)));
			return;
		}
		if (!_Spend(product.GetPriceMeet(level), product.GetPriceGold(level), product.GetPriceGodStone(level)))
			return;
		// item_upgrade products raise the open tab's hunter; every other upgrade goes through
		// UpgradeSkill, which takes no hunter.
		if (product.productType == ProductData.ProductType.item_upgrade)
			UserRecord.UpgradeHunter(_Hunter(), product.productID);
		else
			UserRecord.UpgradeSkill(product.productID);
		_Changed();
	}

	void _BuyInapp(ProductData product)
	{
		// The product ID's enum name is the store ID; wealth is added only in the callback, and
		// only when success is reported.
		BillingManager.BuyItem(product.productID.ToString(), delegate(bool success, string result) {
			if (!success)
			{
				_Message(LangPack.Get("msg_buy_fail"));
				return;
			}
			// Gold packs pay takeValue as gold, and meat packs pay it as meat.
			switch (product.productID)
			{
			case ProductData.ProductID.inapp_gold_10000:
			case ProductData.ProductID.inapp_gold_120000:	UserRecord.wealthRecord.IncreaseWealth(0, product.takeValue, 0, "1");	break;
			case ProductData.ProductID.inapp_meat_5000:
			case ProductData.ProductID.inapp_meat_70000:	UserRecord.wealthRecord.IncreaseWealth(product.takeValue, 0, 0, "1");	break;
			}
			_Sound(SoundManager.effectSoundName.btn_buy);
			_Message(LangPack.Get("msg_buy_success"));
			_Changed();
		});
	}

	/// <summary>A finished video pays the product's take value, as the free reward does.</summary>
	void _ShowAd(ProductData product)
	{
		// The reward, shared by both ad paths, pays god stones for product_godstone and gold for
		// any other product, and counts the view in adShowCount for ad_show quests.
		System.Action reward = delegate() {
			if (product.productID == ProductData.ProductID.product_godstone)
				UserRecord.wealthRecord.IncreaseWealth(0, 0, product.takeValue, "1");
			else
				UserRecord.wealthRecord.IncreaseWealth(0, product.takeValue, 0, "1");
			UserRecord.huntingRecord.adShowCount++;
			_Sound(SoundManager.effectSoundName.btn_buy);
			_Changed();
		};
		// Unity Ads is tried first and pays only on Finished, so a skipped or failed video gives
		// nothing; otherwise GameSystem's interstitial gets the reward as its callback.
		if (Advertisement.IsReady())
		{
			ShowOptions options = new ShowOptions();
			options.resultCallback = delegate(ShowResult result) {
				if (result == ShowResult.Finished)
					reward();
			};
			Advertisement.Show("rewardedVideoZone", options);
		}
		else if (Singleton<GameSystem>.Instance.IsInterstisialsAdReady)
		{
			Singleton<GameSystem>.Instance.ShowInterstitialAd(reward);
		}
		else
		{
			_Message(LangPack.Get("ads_not_ready"));
		}
	}

	void _ClaimQuest(QuestData quest)
	{
		int grade = UserRecord.huntingRecord.GetQuestGrade(quest.questID);
		// Re-checked at click time: with goals [10, 50], grade 1 and progress 40, nothing is paid.
		if (grade >= quest.goal.Count || _QuestProgress(quest) < quest.goal[grade].Get())
			return;
		UserRecord.wealthRecord.IncreaseWealth(quest.rewardMeet[grade].Get(), quest.rewardGold[grade].Get(), quest.rewardGodStone[grade].Get(), "1");
		// The grade rises after paying, so the row then shows the next goal, or done.
		UserRecord.huntingRecord.IncreaseQuestGrade(quest.questID);
		_Sound(SoundManager.effectSoundName.btn_buy);
		_Changed();
	}
}
