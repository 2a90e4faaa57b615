
/// <summary>
/// Monster state machine with idle, walk, attack and die states registered.
/// </summary>
public class CFSM_Monster : CFSM
{
	public CFSM_Monster()
	{
		AddState(new CState_Monster_Idle());
		AddState(new CState_Monster_Walk());
		AddState(new CState_Monster_Attack());
		AddState(new CState_Monster_Die());
	}
}
