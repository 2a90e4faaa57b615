
/// <summary>
/// The player aiming: "ready" until he shoots.
/// </summary>
public class CState_Hunter_Ready : CState_Hunter_base
{
	public override void OnEnter()
	{
		ownerHunter.PlayAnimtion("ready", true);
		stateStepID = STATE_STEP.STATE_STEP_UPDATE;
	}

	public override void OnUpdate()
	{
	}

	public override void OnEnd()
	{
	}

	public override void SetStateID()
	{
		stateID = FSM_STATE.FSM_STATE_ID_READY;
	}
}
