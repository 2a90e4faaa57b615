public class CFSM
{
	public TObject ownerObject;
	public FSM_STATE currStateID;
	public static void SendFSMMessage(TObject owner, FSM_INPUT inputID, float stateTotalTime = 0f, object param = null) { }
	public void AddFSMMsg(CFSMMsg msg) { }
	public void Reset() { }
	public void Update() { }
}
