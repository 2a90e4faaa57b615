using System.Collections.Generic;
using SA.Common.Pattern;

/// <summary>
/// The hunters, the wall, the monsters on the field and a pool of hidden monsters per model.
/// </summary>
public class ObjectManager : Singleton<ObjectManager>
{
	public HunterObject player;
	public HunterObject npc;
	public WallObject wall;

	List<MonsterObject> mMonsters = new List<MonsterObject>();
	Dictionary<string, List<MonsterObject>> mPool = new Dictionary<string, List<MonsterObject>>();

	public List<MonsterObject> monsters { get { return mMonsters; } }

	/// <summary>The player may aim while the stage runs and he is neither tired nor fixing the wall.</summary>
	public bool isEnableAnimController()
	{
		return Singleton<StageManager>.Instance.isStart && !player.isTired && !player.isFixed;
	}

	public void ActiveMonster(MonsterObject monster)
	{
		if (!mMonsters.Contains(monster))
			mMonsters.Add(monster);
	}

	public void DeactiveMonster(MonsterObject monster)
	{
		mMonsters.Remove(monster);
		List<MonsterObject> pool;
		if (!mPool.TryGetValue(monster.monsterData.model, out pool))
			mPool.Add(monster.monsterData.model, pool = new List<MonsterObject>());
		if (!pool.Contains(monster))
			pool.Add(monster);
	}

	/// <summary>A hidden monster of the model from the pool, else a new one.</summary>
	public MonsterObject GetMonster(string model)
	{
		List<MonsterObject> pool;
		if (mPool.TryGetValue(model, out pool) && pool.Count > 0)
		{
			MonsterObject monster = pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
			return monster;
		}
		return MonsterObject.CreateMonster(model);
	}

	public void ClearMonsters()
	{
		foreach (MonsterObject monster in mMonsters.ToArray())
			monster.DeactiveMonster();
	}
}
