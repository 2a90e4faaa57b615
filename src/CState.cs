using UnityEngine;

/// <summary>
/// One state of a CFSM. OnEnter runs when a message switches to it; then OnUpdate runs every frame while
/// its step is UPDATE (mStateTimer counting the time spent), and OnEnd every frame once it is END.
/// </summary>
public abstract class CState
{
	protected CFSM ownerFSM;
	protected float mStateTime;
	protected float mStateTimer;
	protected STATE_STEP stateStepID;
	protected FSM_STATE stateID;

	public FSM_STATE StateID { get { return stateID; } }

	public void Init(CFSM fsm)
	{
		ownerFSM = fsm;
		SetStateID();
	}

	public void SetStateStep(STATE_STEP step)
	{
		stateStepID = step;
	}

	public void Enter()
	{
		mStateTimer = 0f;
		stateStepID = STATE_STEP.STATE_STEP_ENTER;
		OnEnter();
	}

	public void Run()
	{
		switch (stateStepID)
		{
		case STATE_STEP.STATE_STEP_UPDATE:
			mStateTimer += Time.deltaTime;
			OnUpdate();
			break;
		case STATE_STEP.STATE_STEP_END:
			OnEnd();
			break;
		}
	}

	public abstract void OnEnter();
	public abstract void OnUpdate();
	public abstract void OnEnd();
	public abstract void SetStateID();
	public abstract bool Transition(CFSMMsg FSMMsg, out FSM_STATE nextStateID);
}
