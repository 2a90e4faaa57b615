
/// <summary>
/// Fixing the wall: "fix" loops while the hunter is fixed, then he goes back to idle.
/// </summary>
public class CState_Hunter_Fix : CState_Hunter_base
{
	public override void OnEnter()
	{
		ownerHunter.PlayAnimtion("fix", true);
		stateStepID = STATE_STEP.STATE_STEP_UPDATE;
	}

	public override void OnUpdate()
	{
		if (!ownerHunter.isFixed)
			SetStateStep(STATE_STEP.STATE_STEP_END);
	}

	public override void OnEnd()
	{
		CFSM.SendFSMMessage(ownerHunter, FSM_INPUT.FSM_INPUT_ID_IDLE);
	}

	public override void SetStateID()
	{
		stateID = FSM_STATE.FSM_STATE_ID_FIX;
	}
}
