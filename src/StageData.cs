using System.Collections.Generic;

/// <summary>
/// One band of stages of the stage table: its monsters, spawning and the boss of its tenth stages.
/// </summary>
public class StageData : HADataBase
{
	public class RespawnInfo
	{
		public MonsterData monsterData;
		public int level;
		public int appearGroup;
	}

	public int stageID;
	public int startStage;
	public int endStage;
	public List<MonsterData> monsters = new List<MonsterData>();
	public List<int> appearGroups = new List<int>();
	public float respawnTime;
	public int maxMonster;
	public MonsterData boss;
	public int bossAppearGroup;

	private int mHuntingPoint;
	private int mHuntingPointAdd;

	/// <summary>
	/// Monster ids are looked up in MonsterTable, so it must be loaded first.
	/// </summary>
	public override void SetData(JSONObject data)
	{
		base.SetData(data);
		stageID = data.GetInt("id");
		mIndex = stageID;
		startStage = data.GetInt("start_stage");
		endStage = data.GetInt("end_stage");

		monsters.Clear();
		foreach (int id in SplitInt(data, "monster_ids"))
			monsters.Add(MonsterTable.monsterList[id]);
		appearGroups = SplitInt(data, "appear_groups");

		respawnTime = data.GetFloat("respawn_time");
		maxMonster = data.GetInt("max_monster");
		mHuntingPoint = data.GetInt("hunting_point");
		mHuntingPointAdd = data.GetInt("hunting_point_add");
		boss = MonsterTable.monsterList[data.GetInt("boss_id")];
		bossAppearGroup = data.GetInt("boss_appear_group");
	}

	// "1/2/3", or a single number.
	private static List<int> SplitInt(JSONObject data, string key)
	{
		List<int> list = new List<int>();
		string text = data.GetString(key);
		if (text == null)
			text = data.GetInt(key).ToString();
		foreach (string item in text.Split('/'))
			list.Add(int.Parse(item));
		return list;
	}

	/// <summary>
	/// Points needed to clear stageLv; grows by hunting_point_add per stage above startStage.
	/// </summary>
	public int GetHuntingPoint(int stageLv)
	{
		return mHuntingPoint + mHuntingPointAdd * (stageLv - startStage);
	}

	/// <summary>
	/// A random monster of the band on a random appear group.
	/// </summary>
	public RespawnInfo GetRespawnInfo(int stageLv)
	{
		RespawnInfo info = new RespawnInfo();
		info.monsterData = monsters[Util.Rand(0, monsters.Count - 1)];
		info.appearGroup = appearGroups[Util.Rand(0, appearGroups.Count - 1)];
		info.level = stageLv;
		return info;
	}

	public RespawnInfo GetBossRespawnInfo(int stageLv)
	{
		RespawnInfo info = new RespawnInfo();
		info.monsterData = boss;
		info.appearGroup = bossAppearGroup;
		info.level = stageLv;
		return info;
	}
}
