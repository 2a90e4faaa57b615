
/// <summary>
/// Idle loops "idle" and recovers HP every frame; a tired hunter is rested once his HP is full.
/// </summary>
public class CState_Hunter_Idle : CState_Hunter_base
{
	public override void OnEnter()
	{
		ownerHunter.PlayAnimtion("idle", true);
		stateStepID = STATE_STEP.STATE_STEP_UPDATE;
	}

	public override void OnUpdate()
	{
		ownerHunter.HPRecoveryForTick();
		if (ownerHunter.isTired && ownerHunter.hp >= ownerHunter.hunterRecord.GetTotalHealth())
			ownerHunter.SetTired(false);
	}

	public override void OnEnd()
	{
	}

	public override void SetStateID()
	{
		stateID = FSM_STATE.FSM_STATE_ID_IDLE;
	}
}
