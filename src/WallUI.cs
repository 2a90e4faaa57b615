/*
 * Wall screen. ShowUI activates the hunter and jeff, initialises the wall and refreshes it. The
 * wall's HP object is shown only on stages divisible by 10: shown on 30, hidden on 31. Refresh
 * re-equips both characters.
 */
using UnityEngine;

public class WallUI : baseUI 
{
	//장벽 머리
	public HunterObject hunter;
	public HunterObject jeff;
	//장벽 
	public WallObject wall;
	public MessageUI messageUI;

	public override void ShowUI(params object[] param)
	{
		base.ShowUI(param);
		hunter.SetActive(true);
		jeff.SetActive(true);
		wall.Init();
		UpdateWallUI();
	}
	
	//헌터, 제프 정보 최신화
	public void Refresh()
	{
		hunter.EquipItem();
		jeff.EquipItem();
	}

	public void UpdateWallUI()
	{
		if(UserRecord.huntingRecord.stageLv % 10 == 0)
		{
			wall.hpObj.SetActive(true);
		}
		else
		{
			wall.hpObj.SetActive(false);
		}
		
		// UpdateInfo runs after the HP object's visibility has been set.
		wall.UpdateInfo();
	}
}
