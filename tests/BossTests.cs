/*
 * Each test loads a save at stage 10 through the host and waits for the boss fight, then checks it
 * from the game's outside state: records, the popup stack, Time.timeScale and the host's "show"
 * text. Boss waits for the fight to open and Kill shoots until the boss dies, so a test only
 * scripts what comes after. Four tests pair a kill or a time-out with the player's "ok" on the
 * popup that follows, two of them calling Advertisement.Reset first; the last shoots before the
 * boss time begins.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class BossTests
{
	/// <summary>
	/// Fails the test unless, within the 30 game seconds passed to WaitFor, the stage has a boss
	/// and its boss time has started.
	/// </summary>
	static MonsterObject Boss(GameHost host)
	{
		Assert.True(Play.WaitFor(host, () => StageManager.Instance.boss != null && StageManager.Instance.boss.isStartBossTime, 30f));
		return StageManager.Instance.boss;
	}

	static void Kill(GameHost host, MonsterObject boss)
	{
		// Loops until the boss dies; whenever the player is tired it waits one second so the next
		// shots count.
		while (!boss.isDie)
		{
			Play.Shoot(host, boss);
			if (Play.Objects.player.isTired)
				host.Wait(1f);
		}
	}

	[Fact]
	public void AKilledBossPaysItsRewardOnceMoreAfterTheVideo()
	{
		GameHost host = Play.Game(Play.Saved(10));
		MonsterObject boss = Boss(host);
		string show = host.Run("show");
		Assert.Contains("(boss) Lv.10", show);
		Assert.Contains("boss time: 30 s left", show);
		Assert.True(boss.hpGauge.bossMarkObj.activeSelf);
		Kill(host, boss);
		// The reward is read after the kill and checked twice: paid once when the Success popup
		// shows (say 50 god stones), then once more on "ok" (100 in all).
		long godStones = boss.godStone;
		Assert.True(Play.WaitFor(host, () => PopupUI.popupStack.Count > 0, 10f));
		Assert.Contains("popup Success: \"+" + godStones + "\"", host.Run("show"));
		Assert.Equal(godStones, UserRecord.wealthRecord.godStone);
		host.Run("ok");
		Assert.Equal(2 * godStones, UserRecord.wealthRecord.godStone);
		Assert.True(Play.WaitFor(host, () => StageManager.Instance.isStart && UserRecord.huntingRecord.stageLv == 11, 10f));
		Assert.Equal(1, UserRecord.huntingRecord.GetHuntingCount(1000));
	}

	[Fact]
	public void ATimedOutBossGetsOneMoreChanceThenLeaves()
	{
		GameHost host = Play.Game(Play.Saved(10));
		MonsterObject boss = Boss(host);
		Assert.True(Play.WaitFor(host, () => PopupUI.popupStack.Count > 0, 40f));
		Assert.Contains("popup Fail", host.Run("show"));
		// While the Fail popup is open the game is paused (time scale 0) and the music is off;
		// "ok" restores time scale 1.
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("bgm: off", host.Run("show"));
		host.Run("ok");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(boss.isStartBossTime);
		Assert.Equal(15f, boss.bossTime);
		Assert.Equal(1, UserRecord.huntingRecord.adShowCount);
		// Sixteen seconds outlast the 15 s granted after "ok", so boss time ends with no second
		// popup; the boss then leaves, the stage still moves on to 11, and hunting count 1000
		// stays 0.
		host.Wait(16f);
		Assert.Empty(PopupUI.popupStack);
		Assert.False(boss.isStartBossTime);
		Assert.True(Play.WaitFor(host, () => !boss.isActive, 20f));
		Assert.True(boss.isRunAway);
		Assert.True(Play.WaitFor(host, () => UserRecord.huntingRecord.stageLv == 11, 10f));
		Assert.Equal(0, UserRecord.huntingRecord.GetHuntingCount(1000));
	}

	[Fact]
	public void ABossKilledAsTheAdsGoAwayStillClearsTheStage()
	{
		GameHost host = Play.Game(Play.Saved(10));
		MonsterObject boss = Boss(host);
		Kill(host, boss);
		Assert.True(Play.WaitFor(host, () => PopupUI.popupStack.Count > 0, 10f));
		// The reset comes between the popup and "ok", so the stage is still cleared but the god
		// stones are paid only once, not doubled.
		Advertisement.Reset();
		host.Run("ok");
		Assert.True(Play.WaitFor(host, () => StageManager.Instance.isStart && UserRecord.huntingRecord.stageLv == 11, 10f));
		Assert.Equal(boss.godStone, UserRecord.wealthRecord.godStone);
	}

	[Fact]
	public void AFailPopupAcceptedOnceTheAdsAreGoneEndsTheFight()
	{
		GameHost host = Play.Game(Play.Saved(10));
		MonsterObject boss = Boss(host);
		Assert.True(Play.WaitFor(host, () => PopupUI.popupStack.Count > 0, 40f));
		// With the reset before "ok", time and music come back, but the fight ends and no ad is
		// counted.
		Advertisement.Reset();
		host.Run("ok");
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("bgm: off", host.Run("show"));
		Assert.False(boss.isStartBossTime);
		Assert.Equal(0, UserRecord.huntingRecord.adShowCount);
	}

	[Fact]
	public void ABossTakesNoDamageBeforeItsTime()
	{
		GameHost host = Play.Game(Play.Saved(10));
		MonsterObject boss = null;
		// Waits only for the boss to come below y 3, before its boss time: a shot leaves its hp at
		// maximum, while the player has lost health.
		Assert.True(Play.WaitFor(host, () => (boss = StageManager.Instance.boss) != null && boss.cachedTransform.position.y < 3f));
		Assert.False(boss.isStartBossTime);
		Play.Shoot(host, boss);
		Assert.Equal(boss.maxHp, boss.hp);
		Assert.True(Play.Objects.player.hp < UserRecord.hunterRecord.GetTotalHealth());
	}
}
