/*
 * Tutorial slideshow shown while the game is paused. Steps 0–3 advance on their own once the
 * popup's show and hide animations are done: after 3s for step 0 and 2s for steps 1–3. From step 4
 * on, the player taps the background to advance. Leaving step 4 closes the popup through
 * OnClickOK, which restores timeScale.
 */
using UnityEngine;

public class TutorialPopup : PopupUI
{
	public GameObject[] tutorialImgs;

	private int mStep = 0;
	private float mTutorialTimer = 0F;

	public override void SetPopupInfo (PopupType popupType, string titleText = "", string descText = "", string iconSpriteName = "", string IconText = "", System.Action okAction = null, System.Action cancelAction = null)
	{
		base.SetPopupInfo (popupType, titleText, descText, iconSpriteName, IconText, okAction, cancelAction);

		mStep = 0;
		mTutorialTimer = 0F;
		m_popupType = popupType;
		Time.timeScale = 0F;
		
		Debug.Log("TutorialPopup");
		for(int i=0;i<tutorialImgs.Length;i++)
		{
			tutorialImgs[i].SetActive( i == mStep);
		}
	}

	protected override void _Update ()
	{
		base._Update ();
		if(!m_showAnim && !m_hideAnim)
		{
			if(mStep < 4)
			{
				bool changeStep = false;
				// Uses RealTime because Time.deltaTime is 0 while timeScale is 0.
				mTutorialTimer += RealTime.deltaTime;
				switch (mStep) 
				{
				case 0:
					if(mTutorialTimer > 3)
						changeStep = true;
					break;
				case 1:case 2:case 3:
					if(mTutorialTimer > 2)
					{
						changeStep = true;
					}
					break;
				}
				if(changeStep)
					_NextStep();
			}
		}
	}

	public void OnClickBackGround()
	{
		if(mStep >= 4)
		{
			_NextStep();
		}
	}

	/// <summary>
	/// Below step 2, images from index 2 onward are hidden; from step 2 on, images 0 and 1 are
	/// hidden. Earlier images in each group stay on, so step 3 shows images 2 and 3 together. The
	/// array needs at least two elements.
	/// </summary>
	private void _NextStep()
	{
		mStep++;
		mTutorialTimer = 0F;
		if(mStep < 2)
		{
			for(int i=2;i<tutorialImgs.Length;i++)
			{
				tutorialImgs[i].SetActive( false);
			}
		}
		else
		{
			for(int i=0;i<2;i++)
			{
				tutorialImgs[i].SetActive( false);
			}
		}
		if(mStep < tutorialImgs.Length)
		{
			tutorialImgs[mStep].SetActive( true);
		}
		if(mStep > 4)
		{
			OnClickOK();
		}
	}
	
	public override void OnClickCancel ()
	{
		Time.timeScale = 1F;
		base.OnClickCancel ();
	}
	
	public override void OnClickOK ()
	{
		Time.timeScale = 1F;
		base.OnClickOK ();
	}
}
