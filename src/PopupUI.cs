/*
 * Builds popups from prefabs and keeps the open ones on a static stack with the newest on top.
 * _Show instantiates the prefab under the given parent, pushes it, then calls SetPopupInfo, which
 * sets the labels and actions and starts the grow animation from zero scale. Update eases
 * boxArea's scale over animTime and destroys the object when the shrink ends. _Close takes the
 * popup off the stack at once, before that shrink runs, so the stack holds only popups that are
 * still open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A popup made from the prefab of its type (Popup/&lt;Type&gt;Popup). The open ones stack; OK and Cancel
/// close the popup, then run their action. The open and close animations run on unscaled time, so a
/// popup that pauses the game still animates.
/// </summary>
public class PopupUI : MonoBehaviour
{
	public enum PopupType
	{
		Info,
		YesNo,
		Success,
		Fail,
		Tutorial,
		TimeMachine,
	}

	public static Stack<PopupUI> popupStack = new Stack<PopupUI>();

	public static void ShowSuccessPopup(string titleText, string descText, Action okAction, Action cancelAction, Transform parent)
	{
		_Show(PopupType.Success, titleText, descText, okAction, cancelAction, parent);
	}

	public static void ShowFailPopup(string titleText, string descText, Action okAction, Action cancelAction, Transform parent)
	{
		_Show(PopupType.Fail, titleText, descText, okAction, cancelAction, parent);
	}

	public static void ShowInfoPopup(string titleText, string descText, Action okAction, Action cancelAction, Transform parent)
	{
		_Show(PopupType.Info, titleText, descText, okAction, cancelAction, parent);
	}

	public static void ShowYesNoPopup(string titleText, string descText, Action okAction, Action cancelAction, Transform parent)
	{
		_Show(PopupType.YesNo, titleText, descText, okAction, cancelAction, parent);
	}

	public static void ShowTutorialPopup(Transform parent)
	{
		_Show(PopupType.Tutorial, string.Empty, string.Empty, null, null, parent);
	}

	public static void ShowTimeMachinePopup(Transform parent)
	{
		_Show(PopupType.TimeMachine, string.Empty, string.Empty, null, null, parent);
	}

	/// <summary>Closes the top popup as its Cancel button would.</summary>
	public static void HidePopup()
	{
		// With no popup open this does nothing; otherwise the newest popup's cancel action runs.
		if (popupStack.Count > 0)
			popupStack.Peek().OnClickCancel();
	}

	static void _Show(PopupType popupType, string titleText, string descText, Action okAction, Action cancelAction, Transform parent)
	{
		// The enum name forms the path, so PopupType.YesNo loads Popup/YesNoPopup; a new member
		// needs a prefab with the matching name.
		GameObject obj = Instantiate(ResourcesManager.LoadAsset<GameObject>(string.Format("Popup/{0}Popup", popupType)));
		obj.transform.parent = parent;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		PopupUI popup = obj.GetComponent<PopupUI>();
		// The popup is pushed before SetPopupInfo, so an override of SetPopupInfo already finds it
		// on the stack.
		popupStack.Push(popup);
		popup.SetPopupInfo(popupType, titleText, descText, string.Empty, string.Empty, okAction, cancelAction);
	}

	public UILabel titleLabel;
	public UILabel descLabel;
	public Transform boxArea;
	public float animTime = 0.2f;

	protected PopupType m_popupType;
	protected bool m_showAnim;
	protected bool m_hideAnim;

	float m_animTimer;
	Action m_okAction;
	Action m_cancelAction;

	public PopupType popupType { get { return m_popupType; } }

	public virtual void SetPopupInfo(PopupType popupType, string titleText = "", string descText = "", string iconSpriteName = "", string IconText = "", Action okAction = null, Action cancelAction = null)
	{
		m_popupType = popupType;
		titleLabel.text = titleText;
		descLabel.text = descText;
		m_okAction = okAction;
		m_cancelAction = cancelAction;
		m_showAnim = true;
		m_hideAnim = false;
		m_animTimer = 0f;
		boxArea.localScale = Vector3.zero;
	}

	void Update()
	{
		if (m_showAnim || m_hideAnim)
		{
			m_animTimer += RealTime.deltaTime;
			// Progress runs from 0 to 1: with animTime 0.2 and a 0.05 s frame, value is 0.25 after
			// one frame. The show curve rises from 0 to 1, and the hide curve falls from 1 to 0.
			float value = Mathf.Clamp01(m_animTimer / animTime);
			boxArea.localScale = Vector3.one * (m_showAnim ? Ease.sineOut(value) : 1f - Ease.sineIn(value));
			if (value >= 1f)
			{
				if (m_hideAnim)
					Destroy(gameObject);
				m_showAnim = false;
				m_hideAnim = false;
			}
		}
		_Update();
	}

	protected virtual void _Update()
	{
	}

	public virtual void OnClickOK()
	{
		_Close(m_okAction);
	}

	public virtual void OnClickCancel()
	{
		_Close(m_cancelAction);
	}

	void _Close(Action action)
	{
		// A second click while closing, or a click on a popup already off the stack, is ignored,
		// so a double click does not run the action twice.
		if (m_hideAnim || !popupStack.Contains(this))
			return;
		// A Stack enumerates newest first, and the Stack constructor pushes items in list order,
		// so the list is reversed to keep the newest on top. This lets a popup below the top close
		// without reordering the others.
		List<PopupUI> rest = new List<PopupUI>(popupStack);
		rest.Remove(this);
		rest.Reverse();
		popupStack = new Stack<PopupUI>(rest);
		m_showAnim = false;
		m_hideAnim = true;
		m_animTimer = 0f;
		// The action runs after the stack is updated, so a popup it opens lands on top.
		if (action != null)
			action();
	}
}
