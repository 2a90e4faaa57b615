using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupUI : MonoBehaviour
{
	public enum PopupType { Info, YesNo, Success, Fail, Tutorial, TimeMachine }

	public static Stack<PopupUI> popupStack = new Stack<PopupUI>();

	public static void ShowSuccessPopup(string titleText, string descText, Action okAction, Action cancelAction, Transform parent) { }
	public static void ShowFailPopup(string titleText, string descText, Action okAction, Action cancelAction, Transform parent) { }
	public static void ShowInfoPopup(string titleText, string descText, Action okAction, Action cancelAction, Transform parent) { }
	public static void ShowYesNoPopup(string titleText, string descText, Action okAction, Action cancelAction, Transform parent) { }
	public static void ShowTutorialPopup(Transform parent) { }
	public static void HidePopup() { }

	public UILabel titleLabel;
	public UILabel descLabel;
	protected PopupType m_popupType;
	protected bool m_showAnim;
	protected bool m_hideAnim;

	public virtual void SetPopupInfo(PopupType popupType, string titleText = "", string descText = "", string iconSpriteName = "", string IconText = "", Action okAction = null, Action cancelAction = null) { }
	protected virtual void _Update() { }
	public virtual void OnClickOK() { }
	public virtual void OnClickCancel() { }
}
