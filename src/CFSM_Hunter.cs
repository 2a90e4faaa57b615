public class CFSM_Hunter : CFSM
{
}
