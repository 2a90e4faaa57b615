using SA.Common.Pattern;

public class StageManager : Singleton<StageManager>
{
	public bool isStart { get; private set; }
	public MonsterObject boss { get; private set; }
	public StageData currentStageData { get; private set; }
	public void Init(bool clear) { }
	public void StartStage() { }
	public void StopStage() { }
	public bool CheckClearStage() { return false; }
	public GuideLine GetGuideLine(int appearGroup) { return null; }
}
