/*
 * Works the menu through the host: choosing a language relabels the screen and is kept for the
 * next run, cloud backup and restore round-trip the record, and Escape closes the popup, then the
 * menu, then asks to quit. A pause or a quit saves progress for the next run. The Korean strings
 * are compared exactly as the language file gives them.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Returns the UILabel text of the first live object with exactly this name. Enumerable.First
	/// throws if no object has that name.
	/// </summary>
	static string Label(string name)
	{
		return System.Linq.Enumerable.First(EngineLoop.LiveObjects(), go => go.name == name).GetComponent<UILabel>().text;
	}

	[Fact]
	public void TheLanguageListSwitchesEveryLabelAndTheChoiceIsKept()
	{
		string dir = Play.Saved(2);
		GameHost host = Play.Game(dir);
		host.Run("click MainUI.OnClickMenu");
		host.Wait(0.5f);
		Assert.Contains("menu: open, showing logo, language English", host.Run("show"));
		// A name that is not in the list must be answered with a message, not ignored.
		Assert.Contains("not in the list", host.Run("select Klingon"));
		host.Run("select 한국어");
		Assert.Contains("\"헌터 강화\"", host.Run("show"));
		Assert.Contains("language 한국어", host.Run("show"));
		Assert.Equal("강화", Label("tab_upgrade"));
		Assert.Equal("클라우드 백업", Label("menu_backup"));
		// A new run on the same folder must still come up in Korean, so the choice was saved.
		host = Play.Game(dir);
		Assert.Contains("\"헌터 강화\"", host.Run("show"));
	}

	[Fact]
	public void ARestoreBringsBackWhatWasBackedUp()
	{
		GameHost host = Play.Game(Play.Saved(2, meat: 1000));
		host.Run("click MainUI.OnClickMenu");
		// The backup holds 1000 meat. Spending 50 on attack and then restoring must bring back
		// 1000 meat and attack level 1.
		host.Run("click MenuUI.OnClickCloudBackup");
		Assert.Contains("popup Info: \"\" \"Saved to the cloud.\"", host.Run("show"));
		host.Run("ok");
		host.Run("click MenuUI.OnClickClose");
		host.Run("row 0");
		Assert.Equal(950, UserRecord.wealthRecord.meet);
		host.Run("click MainUI.OnClickMenu");
		host.Run("click MenuUI.OnClickDataRestore");
		Assert.Equal(1000, UserRecord.wealthRecord.meet);
		Assert.Equal(1, UserRecord.hunterRecord.attackLv);
		// After the restore the stage restarts. 2.5 s later the screen shows stage 2 from 0
		// points, along with the restored meat and price.
		host.Wait(2.5f);
		string show = host.Run("show");
		Assert.Contains("stage 2: hunting points 0 / 11", show);
		Assert.Contains("wealth: meat 1000", show);
		Assert.Contains("row 0: Attack | Lv.1 | meat 50", show);
	}

	[Fact]
	public void ARestoreWithNothingBackedUpSaysSo()
	{
		GameHost host = Play.Game(Play.Saved(2));
		host.Run("click MainUI.OnClickMenu");
		host.Run("click MenuUI.OnClickDataRestore");
		// With nothing backed up, the restore reports that instead of changing the record.
		Assert.Contains("popup Info: \"\" \"No saved game was found in the cloud.\"", host.Run("show"));
	}

	[Fact]
	public void TheBackKeyClosesThePopupThenTheMenuThenAsksToQuit()
	{
		GameHost host = Play.Game(Play.Saved(2));
		host.Run("click MainUI.OnClickMenu");
		host.Run("click MenuUI.OnClickDataRestore");
		// Each Escape closes only the top layer: first the popup, then, after the 0.5 s close, the
		// menu. A third Escape asks to quit, and OK sets host.quit.
		host.Run("key Escape");
		Assert.DoesNotContain("popup", host.Run("show"));
		Assert.Contains("menu: open", host.Run("show"));
		host.Run("key Escape");
		host.Wait(0.5f);
		Assert.DoesNotContain("menu", host.Run("show"));
		host.Run("key Escape");
		Assert.Contains("popup YesNo: \"\" \"Quit the game?\"", host.Run("show"));
		host.Run("ok");
		Assert.True(host.quit);
	}

	[Fact]
	public void ProgressIsKeptOnPauseAndQuitForTheNextRun()
	{
		string dir = Play.Saved(2);
		GameHost host = Play.Game(dir);
		// Waits for a kill to pay some meat. Each of pause and quit must leave that exact meat,
		// and stage 2, for the next run on the same folder.
		Assert.True(Play.WaitFor(host, () => UserRecord.wealthRecord.meet > 0));
		long meat = UserRecord.wealthRecord.meet;
		host.Run("pause");
		host = Play.Game(dir);
		Assert.Equal(meat, UserRecord.wealthRecord.meet);
		Assert.True(Play.WaitFor(host, () => UserRecord.wealthRecord.meet > meat));
		meat = UserRecord.wealthRecord.meet;
		host.Run("quit");
		host = Play.Game(dir);
		Assert.Equal(meat, UserRecord.wealthRecord.meet);
		Assert.Equal(2, UserRecord.huntingRecord.stageLv);
	}
}
