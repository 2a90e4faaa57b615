using SA.Common.Pattern;

public class ObjectManager : Singleton<ObjectManager>
{
	public HunterObject player;
	public HunterObject npc;
	public WallObject wall;
	public bool isEnableAnimController() { return false; }
	public void ActiveMonster(MonsterObject monster) { }
	public void DeactiveMonster(MonsterObject monster) { }
}
