public class DropItemEffect : EffectObject
{
	public void StartPopEffect(int type) { }
}
