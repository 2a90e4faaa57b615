using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

/// <summary>
/// A hunter's states (idle, ready, attack, fix). The helper Jeff also shoots on his own here: while the
/// stage runs and he is neither tired nor fixing the wall, every GetAttackDelayTime() seconds he shoots a
/// monster on the field that is in sight.
/// </summary>
public class CFSM_Hunter : CFSM
{
	float mAttackTimer;

	public CFSM_Hunter()
	{
		AddState(new CState_Hunter_Idle());
		AddState(new CState_Hunter_Ready());
		AddState(new CState_Hunter_Attack());
		AddState(new CState_Hunter_Fix());
	}

	public override void Update()
	{
		if (currentState == null && !HasMessage)
			SendFSMMessage(ownerObject, FSM_INPUT.FSM_INPUT_ID_IDLE);

		base.Update();

		HunterObject hunter = (HunterObject)ownerObject;
		if (hunter != Singleton<ObjectManager>.Instance.npc || !Singleton<StageManager>.Instance.isStart || hunter.isTired || hunter.isFixed)
			return;

		mAttackTimer += Time.deltaTime;
		if (mAttackTimer < hunter.hunterRecord.GetAttackDelayTime())
			return;

		List<MonsterObject> targets = Singleton<ObjectManager>.Instance.monsters.FindAll(monster => monster.isShowMonster());
		if (targets.Count > 0)
		{
			MonsterObject target = targets[Util.Rand(0, targets.Count - 1)];
			hunter.Attack(target, target.GetHitPosition());
			mAttackTimer = 0f;
		}
	}
}
