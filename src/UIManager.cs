/*
 * Groups the scene's three UI roots. Init hides the main UI and shows the title and wall UI,
 * StartGame then shows the main UI, and the update methods refresh the main and wall UI together.
 */
using SA.Common.Pattern;

/// <summary>
/// 씬의 UI 묶음: 타이틀, 메인(탭과 HUD), 필드(장벽과 헌터).
/// </summary>
public class UIManager : Singleton<UIManager>
{
	public TitleUI titleUI;
	public MainUI mainUI;
	public WallUI wallUI;

	public void Init()
	{
		mainUI.gameObject.SetActive(false);
		titleUI.ShowUI();
		wallUI.ShowUI();
	}

	public void StartGame()
	{
		mainUI.ShowUI();
	}

	public void UpdateUI()
	{
		mainUI.Refresh();
		wallUI.Refresh();
		wallUI.UpdateWallUI();
	}

	public void UpdateStageUI(UserInfoUI.UserInfoType type)
	{
		mainUI.userInfoUI.UpdateUI(type);
		wallUI.UpdateWallUI();
	}
}
