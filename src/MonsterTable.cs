using System.Collections.Generic;

public static class MonsterTable
{
	public static Dictionary<int, MonsterData> monsterList = new Dictionary<int, MonsterData>();
	public static void LoadTable() { }
}
