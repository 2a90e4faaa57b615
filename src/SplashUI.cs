/*
 * Plays a timed splash sequence and then loads the "main" scene. Awake sizes UIRoot's manual
 * height against a 1136x640 reference aspect. Start turns on the step machine, and each Update
 * advances a timer, sets widget alpha for the current step, and moves to the next enum value once
 * that step's duration has passed.
 */
using UnityEngine;

public class SplashUI : MonoBehaviour 
{
	public UIRoot		uiRoot;
	public Camera		uiCamera;
	public Animation	splashAnimation;

	public enum animationStep
	{
		None,
		BG_1_Show,
		Logo_1_ShowAndHide,
		End,
	}

	public float ManualHeight = 640.0F;
	public float ManualWidth = 1136.0F;

	private bool	isStart = false;
	public UIWidget	logo_1;
	public UIWidget	logo_2;

	public UIWidget	bg_1;
	public UIWidget	bg_2;

	private float	animationEndTime = 0.5F;

	private float	animationTimer = 0F;
	private UIWidget logo;
	private animationStep mStep = animationStep.None;

	void Awake()
	{
		float Ux = 0F;
		float Uy = 0F;

		float Uw = 1F;
		float Uh = 1F;

		if( (float)Screen.width / (float)Screen.height < (ManualWidth/ManualHeight) )
		{
			Uh = Mathf.RoundToInt(((Screen.width*(ManualHeight / ManualWidth)) / Screen.height)*1000)/1000F;
			
			Uy = (1F - Uh) / 2F;
		}
		else
		{
			Uw = Mathf.RoundToInt(((Screen.height*(ManualWidth / ManualHeight)) / Screen.width)*1000)/1000F;
			
			Ux = (1F - Uw) / 2F;
		}

		// This works out to floor(max(640, 1136 × height / width)). At 1024x768 it gives 852; at
		// 1920x1080 it gives 639, so the max keeps 640.
		uiRoot.manualHeight = Mathf.FloorToInt(Mathf.Max(ManualHeight,  ManualHeight * (ManualWidth/(Screen.width* (ManualHeight / Screen.height)))));
	}

	// Use this for initialization
	public void Start () 
	{
		isStart = true;
		SetStep(animationStep.BG_1_Show);
	}

	/// <summary>
	/// Each step resets the timer. BG_1_Show hides all four widgets and lasts 0.5s, the logo step
	/// lasts 2s, and End stops updates and loads the scene.
	/// </summary>
	private void SetStep(animationStep step)
	{
		mStep = step;
		animationTimer = 0F;
		switch (mStep) 
		{
		case animationStep.BG_1_Show:
			animationEndTime = 0.5F;
			logo_1.alpha = 0F;
			logo_2.alpha = 0F;

			bg_1.alpha = 0F;
			bg_2.alpha = 0F;
			break;
		case animationStep.Logo_1_ShowAndHide:
			animationEndTime = 2F;
			logo_1.alpha = 0F;
			logo = logo_1;
			bg_1.alpha = 1F;
			break;
		case animationStep.End:
			isStart = false;
			GoToLobby();
			break;
		}
	}

	private void SetNextStep()
	{
		// Relies on the enum order None → BG_1_Show → Logo_1_ShowAndHide → End, so a new step must
		// be inserted in sequence.
		SetStep(mStep + 1);
	}

	public void GoToLobby()
	{
		Application.LoadLevel("main");
	}
	
	// Update is called once per frame
	public void Update () 
	{
		
		if(isStart)
		{
			animationTimer += Time.deltaTime;
			float v = Mathf.Min(animationTimer / animationEndTime,1F);
			switch (mStep) 
			{
			case animationStep.BG_1_Show:
				bg_1.alpha = v;
				break;
			case animationStep.Logo_1_ShowAndHide:
				// The logo eases in over the first 34% of the step, holds, and eases out from 66%.
				// In the 2s step, 0.34s gives v=0.17, which is passed as sineOut(0.5).
				if( v <= 0.34F)
					v = Mathf.Min(Ease.sineOut(v / 0.34F),1F);
				else if( v >= 0.66F)
					v = 1F - Mathf.Min(Ease.sineOut((v - 0.66F) / 0.34F),1F);
				else
					v = 1F;
				logo.alpha = v;
				break;
			}

			// The step changes only after this frame's alpha is set, so the last frame of each
			// step is drawn at v=1.
			if(animationTimer >= animationEndTime)
			{
				SetNextStep();
			}
		}
	}
}
