using SA.Common.Pattern;

public class UIManager : Singleton<UIManager>
{
	public MainUI mainUI;
	public WallUI wallUI;
	public void Init() { }
	public void StartGame() { }
	public void UpdateUI() { }
	public void UpdateStageUI(UserInfoUI.UserInfoType type) { }
}
