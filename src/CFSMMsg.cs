
/// <summary>
/// A message to an object's FSM: the input, how long the next state should last and a free parameter.
/// </summary>
public class CFSMMsg
{
	public FSM_INPUT mInputID;
	public float mStateTotalTime;
	public object mParam;
}
