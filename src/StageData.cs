public class StageData : HADataBase
{
	public class RespawnInfo
	{
		public MonsterData monsterData;
		public int level;
		public int appearGroup;
	}
	public int GetHuntingPoint(int stageLv) { return 0; }
}
