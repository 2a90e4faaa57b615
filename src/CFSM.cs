using System.Collections.Generic;

/// <summary>
/// An object's state machine: its states by id and a queue of messages. Each frame the queued messages
/// are tried in order (with no state, or when the current state's Transition accepts one, the machine
/// switches; a refused message is dropped), then the current state runs.
/// </summary>
public class CFSM
{
	public TObject ownerObject;
	public FSM_STATE currStateID = FSM_STATE.FSM_STATE_ID_HIDE;

	Dictionary<FSM_STATE, CState> mStates = new Dictionary<FSM_STATE, CState>();
	Queue<CFSMMsg> mMessages = new Queue<CFSMMsg>();
	CState mCurrentState;

	public CState currentState { get { return mCurrentState; } }

	protected void AddState(CState state)
	{
		state.Init(this);
		mStates[state.StateID] = state;
	}

	/// <summary>Queues a message on the owner's FSM.</summary>
	public static void SendFSMMessage(TObject owner, FSM_INPUT inputID, float stateTotalTime = 0f, object param = null)
	{
		CFSMMsg msg = new CFSMMsg();
		msg.mInputID = inputID;
		msg.mStateTotalTime = stateTotalTime;
		msg.mParam = param;
		owner.PushFSMMsg(msg);
	}

	public void AddFSMMsg(CFSMMsg msg)
	{
		mMessages.Enqueue(msg);
	}

	/// <summary>Drops the queued messages and leaves no state.</summary>
	public void Reset()
	{
		mMessages.Clear();
		mCurrentState = null;
		currStateID = FSM_STATE.FSM_STATE_ID_HIDE;
	}

	public bool HasMessage { get { return mMessages.Count > 0; } }

	public virtual void Update()
	{
		// Messages a state queues while entering wait for the next frame.
		for (int count = mMessages.Count; count > 0 && mMessages.Count > 0; count--)
		{
			CFSMMsg msg = mMessages.Dequeue();
			FSM_STATE nextStateID = (FSM_STATE)msg.mInputID;
			if (mCurrentState != null && !mCurrentState.Transition(msg, out nextStateID))
				continue;
			CState next;
			if (!mStates.TryGetValue(nextStateID, out next))
				continue;
			ownerObject.currentFSMMsg = msg;
			mCurrentState = next;
			currStateID = nextStateID;
			next.Enter();
		}

		if (mCurrentState != null)
			mCurrentState.Run();
	}
}
