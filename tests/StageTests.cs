/*
 * Checks combat and stage flow in live play: what a kill pays, damage beyond the int range,
 * clearing a stage, a monster running off, the die state and CreateObject. Most tests fix Jeff
 * first, so rewards and kills come only from the player's shots or from nothing at all.
 */
using UnityEngine;
using Xunit;

public class StageTests
{
	[Fact]
	public void AKillPaysWealthAndHuntingPoints()
	{
		GameHost host = Play.Game(Play.Saved(4));
		// With Jeff fixed, no kill of his can add meat, gold or points before the asserts.
		Play.Objects.npc.SetFixed(true);
		UserRecord.hunterRecord.hunterData.lucky = 0; // no lucky kill doubles the reward (the booster is never bought here)
		MonsterObject monster = Play.Target(host);
		int id = monster.monsterData.monsterID;
		// Each shot costs rebound hp, so the loop stops at 10 shots or at the kill, whichever
		// comes first.
		for (int shot = 0; shot < 10 && !monster.isDie; shot++)
			Play.Shoot(host, monster);
		Assert.True(monster.isDie);
		Assert.Contains("die", host.Run("show"));
		// Monster.json at level 4 pays drop + round(drop x 0.02 x 3): Green Slime (id 1) 10 -> 11, Blue Slime (id 2) 12 -> 13.
		long paid = id == 1 ? 11 : 13;
		Assert.Equal(paid, UserRecord.wealthRecord.meet);
		Assert.Equal(paid, UserRecord.wealthRecord.gold);
		Assert.Equal(1, UserRecord.huntingRecord.GetHuntingCount(id));
		// One kill must add exactly that monster's hunting points, counted from 0.
		Assert.Equal(monster.monsterData.huntingPoint, UserRecord.huntingRecord.huntingPoint);
		host.Wait(1f);
		// One second after the kill, the dead monster must be gone from the manager's list.
		Assert.DoesNotContain(monster, Play.Objects.monsters);
	}

	[Fact]
	public void ACriticalHitBeyondTheIntRangeTakesItsFullDamage()
	{
		GameHost host = Play.Game(Play.Saved(2));
		MonsterObject monster = Play.Target(host);
		double hp = monster.hp;
		// A critical hit of 2,000,000,000 must take 3,000,000,000 hp, that is 1.5×, which is more
		// than int.MaxValue 2,147,483,647. hp is a double, so the full amount lands.
		monster.OnDamage(2000000000L, true, monster.cachedTransform.position);
		Assert.Equal(hp - 3000000000L, monster.hp);
	}

	[Fact]
	public void EnoughPointsClearTheStageAndTheNextOneStarts()
	{
		GameHost host = Play.Game(Play.Saved(2));
		Play.Objects.npc.SetFixed(true);
		// Points are set one short of the mark for level 2, so a single kill clears the stage.
		// Stage 3 then opens with 0 / 12 and new level-3 monsters.
		UserRecord.huntingRecord.huntingPoint = StageManager.Instance.currentStageData.GetHuntingPoint(2) - 1;
		MonsterObject monster = Play.Target(host);
		for (int shot = 0; shot < 10 && !monster.isDie; shot++)
			Play.Shoot(host, monster);
		string show = host.Run("show");
		Assert.Contains("stage 3: hunting points 0 / 12", show);
		Assert.Contains("frame: \"Stage 3\"", show);
		Assert.Contains("HUD \"Stage 3\"", show);
		Assert.True(Play.WaitFor(host, () => Play.Objects.monsters.Exists(m => !m.isDie && m.lv == 3)));
	}

	[Fact]
	public void AMonsterAtTheEndOfItsLineLeavesWithoutReward()
	{
		GameHost host = Play.Game(Play.Saved(2));
		Play.Objects.npc.SetFixed(true);
		MonsterObject monster = null;
		// This takes any monster, even one out of reach. No one shoots, so within 40 s it must run
		// off and be removed, paying no meat and no points.
		Play.WaitFor(host, () => (monster = Play.Objects.monsters.Find(m => true)) != null);
		Assert.True(Play.WaitFor(host, () => !monster.isActive, 40f));
		Assert.True(monster.isRunAway);
		Assert.DoesNotContain(monster, Play.Objects.monsters);
		Assert.Equal(0, UserRecord.wealthRecord.meet);
		Assert.Equal(0, UserRecord.huntingRecord.huntingPoint);
	}

	[Fact]
	public void TheDieStateRefusesEveryMessageUntilItsEnd()
	{
		GameHost host = Play.Game(Play.Saved(2));
		Play.Objects.npc.SetFixed(true);
		MonsterObject monster = Play.Target(host);
		for (int shot = 0; shot < 10 && !monster.isDie; shot++)
			Play.Shoot(host, monster);
		// A move message sent to a dead monster must leave it in the die state. After 1 s the die
		// state must end in hide.
		CFSM.SendFSMMessage(monster, FSM_INPUT.FSM_INPUT_ID_MOVE);
		host.Frames(1);
		Assert.Equal(FSM_STATE.FSM_STATE_ID_DIE, monster.fsm.currStateID);
		host.Wait(1f);
		Assert.Equal(FSM_STATE.FSM_STATE_ID_HIDE, monster.fsm.currStateID);
	}

	[Fact]
	public void CreateObjectMakesUnitsFromTheirPrefabs()
	{
		GameHost host = Play.Game(Play.Saved(2));
		// Each type must come back as its own subclass with objType set, and the monster must
		// carry the "Monster" tag.
		TObject hunter = TObject.CreateObject(TObject.ObjectType.Hunter);
		TObject monster = TObject.CreateObject(TObject.ObjectType.Monster);
		Assert.IsType<HunterObject>(hunter);
		Assert.Equal(TObject.ObjectType.Hunter, hunter.objType);
		Assert.IsType<MonsterObject>(monster);
		Assert.Equal(TObject.ObjectType.Monster, monster.objType);
		Assert.Equal("Monster", monster.tag);
	}
}
