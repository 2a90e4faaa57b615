/*
 * xUnit tests that drive a GameHost through text commands and simulated time, checking the text
 * that "show" returns and static engine state. Each test starts from fresh save data from
 * Play.NewData.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootShowsTheTitle()
	{
		GameHost host = new GameHost(Play.NewData());
		Assert.StartsWith("splash", host.Run("show"));
		host.Wait(3f);
		Assert.Equal("main", EngineLoop.sceneName);
		// By the time the main scene loads, player health has been set from the hunter record.
		Assert.Equal(UserRecord.hunterRecord.GetTotalHealth(), Play.Objects.player.hp);
		host.Wait(4f);
		string show = host.Run("show");
		Assert.Contains("screen: title, touch button blinking \"Tap to start\"", show);
		Assert.Contains("bgm: Sound/bgm/main_bgm_1", show);
		Assert.DoesNotContain("screen: main", show);
	}

	[Fact]
	public void FirstPlayRunsTheSynopsisThenTheGameAndALaterPlayDoesNot()
	{
		string dir = Play.NewData();
		GameHost host = Play.Game(dir);
		string show = host.Run("show");
		Assert.Contains("synopsis playing", show);
		Assert.Contains("stage 1 (stopped)", show);
		host.Wait(5f);
		show = host.Run("show");
		Assert.DoesNotContain("screen: title", show);
		Assert.Contains("screen: main, tab hunter_upgrade, \"Hunter Upgrade\", HUD \"Stage 1\"", show);
		Assert.Contains("row 0: Attack | Lv.1 | meat 50 | [Upgrade]", show);
		Assert.Contains("popup Tutorial", show);

		// A second Play.Game on the same directory counts as a later play, so the synopsis is
		// skipped.
		host = Play.Game(dir);
		show = host.Run("show");
		Assert.DoesNotContain("synopsis", show);
		Assert.Contains("stage 1: hunting points 0 / 10", show);
	}

	[Fact]
	public void TheTutorialStepsThroughItsImagesAndClosesOnATapAtTheEnd()
	{
		GameHost host = Play.Game(Play.NewData());
		host.Wait(4.5f);
		Assert.Contains("popup Tutorial: \"\" \"\" image 1", host.Run("show"));
		// While the tutorial popup is open, the game is paused at time scale zero.
		Assert.Equal(0f, Time.timeScale);
		host.Run("click TutorialPopup.OnClickBackGround");
		host.Wait(3.5f);
		Assert.Contains("image 2", host.Run("show"));
		// Waiting alone, with no taps, moves the tutorial on to image 5.
		host.Wait(6f);
		Assert.Contains("image 5", host.Run("show"));
		host.Run("click TutorialPopup.OnClickBackGround");
		host.Wait(1f);
		Assert.DoesNotContain("popup", host.Run("show"));
		Assert.Equal(1f, Time.timeScale);
	}
}
