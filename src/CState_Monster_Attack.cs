using SA.Common.Pattern;
using Spine;

/// <summary>
/// A boss in its boss time hits the wall: "attack" plays once, at its end the wall takes the blow, then
/// the boss waits in idle for its attack speed.
/// </summary>
public class CState_Monster_Attack : CState_Monster_base
{
	public override void OnEnter()
	{
		TrackEntry entry = ownerMonster.PlayAnimtion("attack");
		mStateTime = entry.endTime;
		stateStepID = STATE_STEP.STATE_STEP_UPDATE;
	}

	public override void OnUpdate()
	{
		if (ownerMonster.isDie)
		{
			SetStateStep(STATE_STEP.STATE_STEP_END);
		}
		else if (mStateTimer >= mStateTime)
		{
			ownerMonster.Attack(Singleton<ObjectManager>.Instance.wall);
			SoundManager.instance.PlayUISound(SoundManager.SoundType.weapon, ownerMonster.monsterData.attackSound);
			SetStateStep(STATE_STEP.STATE_STEP_END);
		}
	}

	public override void OnEnd()
	{
		if (ownerMonster.isDie)
			CFSM.SendFSMMessage(ownerMonster, FSM_INPUT.FSM_INPUT_ID_DIE);
		else
			CFSM.SendFSMMessage(ownerMonster, FSM_INPUT.FSM_INPUT_ID_IDLE, ownerMonster.monsterData.attackSpeed);
	}

	public override void SetStateID()
	{
		stateID = FSM_STATE.FSM_STATE_ID_ATTACK;
	}

	public override bool Transition(CFSMMsg FSMMsg, out FSM_STATE nextStateID)
	{
		nextStateID = (FSM_STATE)FSMMsg.mInputID;
		return true;
	}
}
