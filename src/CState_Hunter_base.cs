
/// <summary>
/// Hunter states' base; Transition accepts every message, taking its input as the next state ID.
/// </summary>
public abstract class CState_Hunter_base : CState
{
	protected HunterObject ownerHunter
	{
		get { return (HunterObject)ownerFSM.ownerObject; }
	}

	public override bool Transition(CFSMMsg FSMMsg, out FSM_STATE nextStateID)
	{
		nextStateID = (FSM_STATE)FSMMsg.mInputID;
		return true;
	}
}
