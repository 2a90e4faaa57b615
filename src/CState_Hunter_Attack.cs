
/// <summary>
/// A shot: "attack" plays once, then the hunter goes back to idle (or to fixing the wall).
/// </summary>
public class CState_Hunter_Attack : CState_Hunter_base
{
	public override void OnEnter()
	{
		mStateTime = ownerHunter.PlayAnimtion("attack").endTime;
		stateStepID = STATE_STEP.STATE_STEP_UPDATE;
	}

	public override void OnUpdate()
	{
		if (mStateTimer >= mStateTime)
			SetStateStep(STATE_STEP.STATE_STEP_END);
	}

	public override void OnEnd()
	{
		CFSM.SendFSMMessage(ownerHunter, ownerHunter.isFixed ? FSM_INPUT.FSM_INPUT_ID_FIX : FSM_INPUT.FSM_INPUT_ID_IDLE);
	}

	public override void SetStateID()
	{
		stateID = FSM_STATE.FSM_STATE_ID_ATTACK;
	}
}
