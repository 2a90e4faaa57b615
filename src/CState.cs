public abstract class CState
{
	protected CFSM ownerFSM;
	protected float mStateTime;
	protected float mStateTimer;
	protected STATE_STEP stateStepID;
	protected FSM_STATE stateID;
	public void SetStateStep(STATE_STEP step) { stateStepID = step; }
	public abstract void OnEnter();
	public abstract void OnUpdate();
	public abstract void OnEnd();
	public abstract void SetStateID();
	public abstract bool Transition(CFSMMsg FSMMsg, out FSM_STATE nextStateID);
}
