using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>Starts the game through the host in a fresh data folder and plays it as a player would.</summary>
static class Play
{
	/// <summary>The run's data folders live in one temp folder, deleted when the test run ends.</summary>
	static readonly string Root = Path.Combine(Path.GetTempPath(), "hunters-" + Guid.NewGuid().ToString("N"));

	static Play()
	{
		AppDomain.CurrentDomain.ProcessExit += delegate { if (Directory.Exists(Root)) Directory.Delete(Root, true); };
	}

	public static string NewData()
	{
		string dir = Path.Combine(Root, Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>A data folder with saved progress: the synopsis seen, a stage, wealth and skill levels.</summary>
	public static string Saved(int stage, long meat = 0, long gold = 0, long godStone = 0, int weaponSkill = 1)
	{
		string dir = NewData();
		Application.persistentDataPath = dir;
		UserRecord.hunterRecord = new UserRecord.HunterRecord("Hunter");
		UserRecord.jeffRecord = new UserRecord.HunterRecord("Jeff");
		UserRecord.wealthRecord = new UserRecord.WealthRecord { meet = meat, gold = gold, godStone = godStone };
		UserRecord.huntingRecord = new UserRecord.HuntingRecord { stageLv = stage };
		UserRecord.inventoryRecord = new UserRecord.InventoryRecord { weaponSkillLv = weaponSkill };
		UserRecord.SaveData();
		PlayerPrefs.SetInt("PlayCount", 1);
		return dir;
	}

	/// <summary>Runs the action as on a device set to that locale.</summary>
	public static void InCulture(string name, Action action)
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo(name);
		try
		{
			action();
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	/// <summary>Boots through the splash to the title, its start animation done.</summary>
	public static GameHost Title(string dir)
	{
		GameHost host = new GameHost(dir);
		host.Wait(7f);
		return host;
	}

	/// <summary>Boots and taps the title; with saved progress the game starts at once.</summary>
	public static GameHost Game(string dir)
	{
		GameHost host = Title(dir);
		host.Run("click TitleUI.OnClickTitle");
		host.Frames(1);
		return host;
	}

	public static ObjectManager Objects { get { return UnityEngine.Object.FindObjectOfType<ObjectManager>(); } }

	/// <summary>Waits (at most limit seconds) until the condition holds.</summary>
	public static bool WaitFor(GameHost host, Func<bool> condition, float limit = 60f)
	{
		for (float t = 0f; t < limit; t += GameHost.FrameTime)
		{
			if (condition())
				return true;
			host.Frames(1);
		}
		return condition();
	}

	/// <summary>A monster the marker can reach.</summary>
	public static MonsterObject Target(GameHost host)
	{
		MonsterObject target = null;
		WaitFor(host, () => (target = Objects.monsters.Find(m => !m.isDie && m.cachedTransform.position.y < 3.5f && Mathf.Abs(m.cachedTransform.position.x) < 2.5f)) != null);
		return target;
	}

	/// <summary>One shot: the finger goes one unit below the monster, since the marker sits one unit above it.</summary>
	public static void Shoot(GameHost host, MonsterObject monster)
	{
		Camera camera = AnimController.Instance.ingameCamera.ScreenCamera;
		Vector3 touch = camera.WorldToScreenPoint(monster.cachedCollider2D.bounds.center - Vector3.up);
		Shoot(host, touch.x, touch.y);
	}

	/// <summary>A finger held two frames at the screen spot, then released.</summary>
	public static void Shoot(GameHost host, float x, float y)
	{
		host.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "touch {0} {1}", x, y));
		host.Run("frames 2");
		host.Run("release");
		host.Run("frames 1");
	}
}
