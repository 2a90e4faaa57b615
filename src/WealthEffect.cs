public class WealthEffect : EffectObject
{
	public void StartWealthEffect(int value, int type) { }
}
