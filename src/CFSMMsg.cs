public class CFSMMsg
{
	public FSM_INPUT mInputID;
	public float mStateTotalTime;
	public object mParam;
}
