/*
 * Checks the shipped data tables and the language pack through their own loaders. Each test starts
 * with a reset engine loop, a new empty data folder and cleared PlayerPrefs, and then loads every
 * table twice. The tests then check that rows are not duplicated, that every row parses, how
 * stages are looked up, which monsters a seeded respawn picks, how product prices and lock-offs
 * scale with level, and what each language returns. The tables are read through static members, so
 * every test reloads them rather than trusting what an earlier test left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The shipped tables and the language file, read through the game's own loaders.
public class DataTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this setup runs again before each one.
	/// </summary>
	public DataTests()
	{
		EngineLoop.Reset();
		Application.persistentDataPath = Play.NewData();
		PlayerPrefs.DeleteAll();
		// This runs after DeleteAll, so the prefs it reads hold no stored keys.
		PlayerPrefsManager.GetPlayerPrefsData();
		for (int i = 0; i < 2; i++) { // loading twice must not double anything
			MonsterTable.LoadTable(); HunterTable.LoadTable(); WeaponTable.LoadTable(); ArmorTable.LoadTable();
			ProductTable.LoadTable(); StageTable.LoadTable(); QuestTable.LoadTable();
		}
	}

	[Fact]
	public void TablesLoadAndEveryRowParses()
	{
		// Loading twice leaves each row once.
		Assert.Equal(HunterTable.hunterList.Select(h => h.name).Distinct(), HunterTable.hunterList.Select(h => h.name));
		Assert.Equal(WeaponTable.modelList.Distinct(), WeaponTable.modelList);
		Assert.Equal(QuestTable.questList.Select(q => q.questID).Distinct(), QuestTable.questList.Select(q => q.questID));
		Assert.Equal(StageTable.stageList.Distinct(), StageTable.stageList);
		// Comparing the bool checks both directions at once: every ProductID except out_of_index
		// must have a row, and out_of_index must have none.
		foreach (ProductData.ProductID id in Enum.GetValues(typeof(ProductData.ProductID)))
			Assert.Equal(id != ProductData.ProductID.out_of_index, ProductTable.productList.ContainsKey(id));
		// Same two-way check for quests: each type except out_of_index must have at least one
		// quest, and out_of_index must have none.
		foreach (QuestData.QuestType t in Enum.GetValues(typeof(QuestData.QuestType)))
			Assert.Equal(t != QuestData.QuestType.out_of_index, QuestTable.questList.Any(q => q.questType == t));
		// Each selected name is itself a collection of strings, and the nested Assert.All below
		// walks it. So every entry of every name is checked, not only the name as a whole.
		var named = MonsterTable.monsterList.Values.Select(m => m.m_name).Concat(HunterTable.hunterList.Select(h => h.m_name))
			.Concat(WeaponTable.weaponList.Values.Select(w => w.m_name)).Concat(ArmorTable.armorList.Values.Select(a => a.m_name))
			.Concat(ProductTable.productList.Values.Select(p => p.mDesc)).Concat(QuestTable.questList.Select(q => q.m_name));
		Assert.All(named, n => Assert.All(n, s => Assert.False(string.IsNullOrEmpty(s))));

		// Looking a stage up by its own endStage must return that same object, so the range each
		// stage covers really ends where the row says.
		foreach (StageData stage in StageTable.stageList) {
			Assert.NotEmpty(stage.monsters);
			Assert.All(stage.monsters, m => Assert.False(m.isBoss));
			Assert.True(stage.boss.isBoss);
			Assert.Same(stage, StageTable.GetStageData(stage.endStage));
		}
		StageData first = StageTable.GetStageData(1);
		// Within the first stage, the points needed to clear must grow with the level.
		Assert.True(first.GetHuntingPoint(2) > first.GetHuntingPoint(1));
		// Level 5000 must resolve to the last stage in the list rather than to nothing.
		Assert.Same(StageTable.stageList.Last(), StageTable.GetStageData(5000));
		// A fixed seed makes the 300 respawn draws below the same on every run.
		UnityEngine.Random.InitState(1);
		var seen = new HashSet<int>();
		for (int i = 0; i < 300; i++) {
			StageData.RespawnInfo info = first.GetRespawnInfo(7);
			Assert.Contains(info.monsterData, first.monsters);
			Assert.Equal(7, info.level);
			// This packs the monster and its line into one key. For example, monsterID 3 on group
			// 2 gives 32. The keys stay distinct only while appearGroup stays between 0 and 9.
			seen.Add(info.monsterData.monsterID * 10 + info.appearGroup);
		}
		// For example, two monsters on three lines need all six keys to turn up within the 300
		// draws.
		Assert.Equal(first.monsters.Count * first.appearGroups.Count, seen.Count); // every monster on every line
		StageData.RespawnInfo boss = first.GetBossRespawnInfo(10);
		// A boss respawn must come on group 3 and at the level that was passed in.
		Assert.Equal((first.boss, 3, 10), (boss.monsterData, boss.appearGroup, boss.level));

		// A device that writes decimals with a comma reads the table's "0/0.5" the same.
		Play.InCulture("de-DE", MonsterTable.LoadTable);
		Assert.Contains(MonsterTable.monsterList.Values, m => m.topPosition.y == 0.5f);
	}

	[Fact]
	public void ProductPriceAndLockOffByLevel()
	{
		// The price starts at 50 at level 1 and grows 5% a level through level 50. At level 50
		// that is 50 × 1.05^49 ≈ 546, allowing ±1 for rounding. From level 50 to 51 the step is
		// only about 2%.
		ProductData attack = ProductTable.productList[ProductData.ProductID.upgrade_attack];
		Assert.Equal(50, attack.GetPriceMeet(1));
		Assert.InRange(attack.GetPriceMeet(50), 50 * Math.Pow(1.05, 49) - 1, 50 * Math.Pow(1.05, 49) + 1);
		Assert.InRange(attack.GetPriceMeet(51) / (double)attack.GetPriceMeet(50), 1.015, 1.025);
		// Up to 20, the first argument is open with a second argument of 1. At 21 it needs 20, and
		// lockoffStage(60) returns 50.
		Assert.True(attack.isLockOff(20, 1));
		Assert.False(attack.isLockOff(21, 19));
		Assert.True(attack.isLockOff(21, 20));
		Assert.Equal(50, attack.lockoffStage(60));
		Assert.True(ProductTable.productList[ProductData.ProductID.upgrade_lucky].isLockOff(99, 1));

		// One level range, or none (all buy_count levels), with one lock-off stage.
		foreach (string lvGroup in new[] { "1,10", null }) {
			// This row is built by hand with buy_count 10 and lockoff_stage "5". With lv_group
			// "1,10" and with no lv_group at all, the argument 3 must stay locked at 4 and open at
			// 5.
			var row = new Dictionary<string, object> { { "id", "upgrade_wall" }, { "product_type", "skill_upgrade" }, { "buy_count", 10 }, { "lockoff_stage", "5" } };
			if (lvGroup != null) row["lv_group"] = lvGroup;
			ProductData product = new ProductData(new JSONObject(row));
			Assert.False(product.isLockOff(3, 4));
			Assert.True(product.isLockOff(3, 5));
		}
	}

	[Fact]
	public void LangPackLooksUpTheCurrentLanguage()
	{
		// The finally block puts English back, because later tests expect English text whichever
		// language the loop ends on.
		try {
			LangPack.LoadTable();
			Assert.Equal("Buy", LangPack.Get("btn_buy"));
			Assert.Equal("Stage 7", string.Format(LangPack.Get("Stage_Title"), 7));
			Assert.Contains("\n", LangPack.Get("credit_text"));
			// A missing key is returned unchanged, not as null and not as an empty string.
			Assert.Equal("no_such_key", LangPack.Get("no_such_key"));
			int count = LangPack.dictionary.Count;
			// Every language must load the same number of keys as English, and none of its values
			// may be empty.
			foreach (LangPack.LangType t in Enum.GetValues(typeof(LangPack.LangType))) {
				if (t == LangPack.LangType.OutOfIndex) continue;
				LangPack.ChangeLangType(t);
				Assert.Equal(count, LangPack.dictionary.Count);
				Assert.All(LangPack.dictionary.Values, v => Assert.NotEqual("", v));
			}
		} finally {
			LangPack.ChangeLangType(LangPack.LangType.ENG);
		}
	}
}
