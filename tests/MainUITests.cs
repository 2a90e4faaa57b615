/*
 * Drives the main screen through host commands. A test clicks a panel's handler, picks a row, and
 * then checks both the text the host shows and the UserRecord values behind it. The cases cover
 * buying and equipping weapons, refused purchases, upgrades, the wall skill, quest claims, the
 * time machine, an in-app purchase and the timed free reward. Each test saves its own folder, so
 * meat, gold, god stone and stage start at exactly the numbers passed to Play.Saved.
 */
using UnityEngine;
using Xunit;

public class MainUITests
{
	/// <summary>
	/// Advances one frame before showing, so that a message raised by the previous command is part
	/// of the text.
	/// </summary>
	static string Says(GameHost host)
	{
		host.Frames(1);
		return host.Run("show");
	}

	[Fact]
	public void BuyingAWeaponPaysForItAndEquipsIt()
	{
		// With 600 meat and weapon skill 2, the 500-meat Pump Shotgun can be bought, which leaves
		// 100.
		GameHost host = Play.Game(Play.Saved(2, meat: 600, weaponSkill: 2));
		host.Run("click MainUI.OnClickHunterEquip");
		Assert.Contains("sub tab weapon", host.Run("show"));
		Assert.Contains("row 1: Pump Shotgun |  | meat 500 | [Buy]", host.Run("show"));
		host.Run("row 1");
		string show = host.Run("show");
		Assert.Equal(100, UserRecord.wealthRecord.meet);
		Assert.Contains("Hunter: HP 110/110 idle, weapon Pump Shotgun", show);
		Assert.Contains("row 1: Pump Shotgun | Equipped", show);
		Assert.Contains("row 0: Old Rifle |  |  | [Equip]", show);
		// Row 0 re-equips the Old Rifle, id 1. Inventory is then reloaded to check that id 2 is
		// still owned by the hunter alone.
		host.Run("row 0");
		Assert.Equal(1, UserRecord.hunterRecord.equipWeapon);
		UserRecord.inventoryRecord.LoadData();
		Assert.True(UserRecord.IsOwnedItem(UserRecord.hunterRecord, 2));
		Assert.False(UserRecord.IsOwnedItem(UserRecord.jeffRecord, 2));
	}

	[Fact]
	public void ALockedOrTooDearItemIsRefused()
	{
		GameHost host = Play.Game(Play.Saved(2, meat: 100, weaponSkill: 2));
		host.Run("click MainUI.OnClickJeffEquip");
		// Row 2 is refused for skill. Row 1 is refused for price, and after the 3 s wait that
		// refusal is the message shown. Meat, Jeff's weapon and ownership stay as they were.
		host.Run("row 2");
		Assert.Contains("hunter says: \"Needs skill Lv.3\"", Says(host));
		host.Run("row 1");
		host.Wait(3f);
		Assert.Contains("hunter says: \"Not enough resources.\"", Says(host));
		Assert.Equal(100, UserRecord.wealthRecord.meet);
		Assert.Equal(1, UserRecord.jeffRecord.equipWeapon);
		Assert.False(UserRecord.IsOwnedItem(UserRecord.jeffRecord, 2));
	}

	[Fact]
	public void AnUpgradeRaisesTheLevelAndThePrice()
	{
		GameHost host = Play.Game(Play.Saved(2, meat: 1000));
		host.Run("click MainUI.OnClickHunterUpgrade");
		// The attack upgrade costs 50, which leaves 950. The next price is 50 × 1.05 = 52.5, shown
		// as 52.
		host.Run("row 0");
		Assert.Equal(2, UserRecord.hunterRecord.attackLv);
		Assert.Equal(950, UserRecord.wealthRecord.meet);
		Assert.Contains("row 0: Attack | Lv.2 | meat 52 | [Upgrade]", host.Run("show"));
	}

	[Fact]
	public void TheWallSkillRaisesTheWallsHP()
	{
		GameHost host = Play.Game(Play.Saved(2, meat: 1000));
		host.Run("click MainUI.OnClickSkill");
		Assert.Contains("row 2: Wall | Lv.1 | meat 300 | [Upgrade]", host.Run("show"));
		// Going from wall skill 1 to 2 costs 300. Full wall hp rises to 1100 while the current hp
		// stays at 1000.
		host.Run("row 2");
		Assert.Equal(2, UserRecord.inventoryRecord.wallSkillLv);
		Assert.Equal(700, UserRecord.wealthRecord.meet);
		Assert.Contains("wall: HP 1000/1100", host.Run("show"));
		// Setting the skill to 84, the max stage to 50 and meat high enough lets one more upgrade
		// go through, which must switch the wall texture to wall_10.
		UserRecord.inventoryRecord.wallSkillLv = 84;
		UserRecord.huntingRecord.maxStageLv = 50;
		UserRecord.wealthRecord.meet = 1000000000;
		host.Run("row 2");
		Assert.Equal("wall/wall_10", Play.Objects.wall.wallTexture.mainTexture.name);
	}

	[Fact]
	public void AReachedQuestPaysItsRewardAndShowsTheNextGoal()
	{
		GameHost host = Play.Game(Play.Saved(12));
		host.Run("click MainUI.OnClickQuest");
		Assert.Contains("row 9: Stage Climber | 10 / 10 | meat 300 gold 300 god stone 2 | [Claim]", host.Run("show"));
		Assert.Contains("row 10: Quest Master | 0 / 5 | meat 300 gold 300 god stone 2 | [Claim] (off)", host.Run("show"));
		// Row 10 is shown off at 0 / 5, so clicking it must pay nothing. The 300 meat that follows
		// comes from row 9 alone.
		host.Run("row 10");
		host.Run("row 9");
		Assert.Equal(300, UserRecord.wealthRecord.meet);
		Assert.Equal(2, UserRecord.wealthRecord.godStone);
		Assert.Equal(1, UserRecord.huntingRecord.GetQuestGrade(10));
		// After the claim, row 9 moves on to a goal of 50 with a larger reward, and the claim
		// itself counts toward Quest Master.
		Assert.Contains("row 9: Stage Climber | 12 / 50 | meat 1,500 gold 1,500 god stone 5 | [Claim] (off)", host.Run("show"));
		Assert.Contains("row 10: Quest Master | 1 / 5", host.Run("show"));
	}

	[Fact]
	public void TheTimeMachineGoesBackToAReachedStageOnlyAndOpensOnlyWhenItsPriceCanBePaid()
	{
		GameHost host = Play.Game(Play.Saved(12, godStone: 7));
		host.Run("click MainUI.OnClickSkill");
		// With 7 god stone the trip is refused and no popup opens. With 20 it opens, and 12 are
		// left afterwards, so the trip costs 8.
		host.Run("row 3");
		string show = Says(host);
		Assert.Contains("hunter says: \"Not enough resources.\"", show);
		Assert.DoesNotContain("popup", show);
		UserRecord.wealthRecord.godStone = 20;
		host.Run("row 3");
		Assert.Contains("popup TimeMachine: \"Time Machine\" \"Enter the stage to travel to.\" input \"Stage 1 to 12\"", host.Run("show"));
		// 99999 is outside 1 to 12, so the popup asks again and the stage stays at 12.
		host.Run("input 99999");
		host.Run("ok");
		Assert.Contains("input \"Enter a stage from 1 to 12.\"", host.Run("show"));
		Assert.Equal(12, UserRecord.huntingRecord.stageLv);
		host.Run("input 1");
		host.Run("ok");
		host.Wait(2.5f);
		// After the trip, stage 1 starts from 0 points, while the max stage stays at 12.
		Assert.Contains("stage 1: hunting points 0 / 10", host.Run("show"));
		Assert.Equal(12, UserRecord.wealthRecord.godStone);
		Assert.Equal(12, UserRecord.huntingRecord.maxStageLv);
	}

	[Fact]
	public void AnInAppPurchaseAnswersUnpaidAndPaysNothing()
	{
		GameHost host = Play.Game(Play.Saved(2));
		host.Run("click MainUI.OnClickShop");
		Assert.Contains("row 3: 10,000 Gold | A bag of gold. | 0.99 | [Buy]", host.Run("show"));
		// The host answers the store with an unpaid result. No loading indicator is left showing
		// and gold stays at 0.
		host.Run("row 3");
		string show = Says(host);
		Assert.Contains("hunter says: \"The purchase was not completed.\"", show);
		Assert.DoesNotContain("loading", show);
		Assert.Equal(0, UserRecord.wealthRecord.gold);
	}

	[Fact]
	public void TheFreeRewardPaysAGodStoneAndIsOffForTenMinutesAcrossRuns()
	{
		// On a Thai device the year counts from the Buddhist era; the saved times still read back.
		Play.InCulture("th-TH", FreeReward);
	}

	/// <summary>
	/// Claims the free reward and checks that the countdown starts and a second click is refused.
	/// It then restarts twice from the same folder. The first restart shows that the timer was
	/// kept. Before the second, the stored time is moved back ten minutes so the reward pays again.
	/// </summary>
	static void FreeReward()
	{
		string dir = Play.Saved(2);
		GameHost host = Play.Game(dir);
		host.Run("click MainUI.OnClickFree");
		host.Frames(1);
		Assert.Equal(1, UserRecord.wealthRecord.godStone);
		// Either pattern is accepted because one second may pass before the text is read.
		Assert.Matches("free (10 : 00|09 : 59)", host.Run("show"));
		Assert.Equal("the button is off", host.Run("click MainUI.OnClickFree"));
		Assert.Equal(1, UserRecord.wealthRecord.godStone);
		host = Play.Game(dir);
		// After the restart the countdown may already have moved into 09 : 5x.
		Assert.Matches("free (10 : 00|09 : 5)", host.Run("show"));
		Assert.Equal(System.DateTime.Today.AddHours(-1), UserRecord.huntingRecord.adShowTime);
		// The time is written in the invariant yyyyMMddHHmmss form, so it reads back the same
		// under the Thai calendar.
		PlayerPrefs.SetString("mShowTimeForAD", System.DateTime.Now.AddMinutes(-10).ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture));
		host = Play.Game(dir);
		long godStone = UserRecord.wealthRecord.godStone;
		host.Run("click MainUI.OnClickFree");
		Assert.Equal(godStone + 1, UserRecord.wealthRecord.godStone);
	}
}
