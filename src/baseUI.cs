/*
 * Base for UI panels: showing and hiding simply toggle the GameObject, and the overrides shown
 * here call the base first.
 */
using UnityEngine;

public class baseUI : MonoBehaviour 
{
	public virtual void ShowUI(params object[] param)
	{
		gameObject.SetActive(true);
	}
	
	public virtual void HideUI()
	{
		gameObject.SetActive(false);
	}
}
