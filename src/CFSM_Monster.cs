public class CFSM_Monster : CFSM
{
}
