/*
 * Rebuilds the monster table keyed by monster id; a later row with the same id replaces the
 * earlier one.
 */
using System.Collections.Generic;

public static class MonsterTable
{
	public static Dictionary<int, MonsterData> monsterList = new Dictionary<int, MonsterData>();

	public static void LoadTable()
	{
		monsterList.Clear();
		foreach (JSONObject row in JSONObject.LoadTable("Monster")) {
			MonsterData data = new MonsterData(row);
			monsterList[data.monsterID] = data;
		}
	}
}
