/*
 * Title screen flow. Start hides the touch prompt and synopsis, sets the clouds moving, queues the
 * Spine "start" animation followed by a looping "loop", and connects to the game service. The
 * first time the start track ends, the touch button appears and the title BGM starts. Tapping
 * calls ShowSynopsis, which starts the game through UIManager. On the first play the synopsis
 * animation runs and GameStart waits for it to end; on later plays GameStart runs at once.
 */
using UnityEngine;
using SA.Common.Pattern;

public class TitleUI : baseUI
{
	public SkeletonAnimation	titleAnimation;
	public SkeletonAnimation	synopsis;

	public AutoAlpaAnimte		touchBtn;

	public CloudObject[]		cloutObjects;

	private bool				mInited;
	private bool				mShowTouchBtn;
	
	void Start()
	{
		touchBtn.gameObject.SetActive(false);
		synopsis.state.ClearTracks();
		synopsis.gameObject.SetActive(false);
		
		for(int i=0;i<cloutObjects.Length;i++)
		{
			// Each cloud's speed factor is Util.Rand(1,2) divided by 10.
			cloutObjects[i].StartMove(760F, Util.Rand(1,2) / 10F);
			cloutObjects[i].baseSpeed = 0.2F;
		}
		Spine.TrackEntry trackEntry = titleAnimation.state.SetAnimation( 0, "start", false );
		// These handlers are attached to the "start" entry only, so the gunshot sound fires for
		// that animation's events.
		trackEntry.Event += state_Event;
		trackEntry.End += state_End;

		titleAnimation.state.AddAnimation( 0, "loop", true, 0f );

		UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
		Singleton<UM_GameServiceManager>.Instance.Connect();
	}

	void state_Event (Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		SoundManager.instance.PlayUISound(SoundManager.SoundType.weapon,SoundManager.weaponSoundName.weapon_shotgun.ToString(),false);
	}

	void state_End (Spine.AnimationState state, int trackIndex)
	{
		// mShowTouchBtn stops the prompt and BGM from starting twice; OnClickTitle clears it.
		if(!mShowTouchBtn)
		{
			touchBtn.gameObject.SetActive(true);
			touchBtn.Play();
			mShowTouchBtn = true;
			titleAnimation.state.End -= state_End;
			SoundManager.instance.PlayBgm(SoundManager.SoundType.bgm,SoundManager.bgmSoundName.main_bgm_1.ToString(),1F);
		}
	}
	
	public void OnClickTitle()
	{
		touchBtn.gameObject.SetActive(false);
		mShowTouchBtn = false;
		ShowSynopsis();
	}

	public void ShowSynopsis()
	{
		Singleton<UIManager>.Instance.StartGame();
		// playCount rises after the first synopsis, so it plays once unless the stored count is
		// reset.
		if(PlayerPrefsManager.playCount < 1)
		{
			SoundManager.instance.PlayBgm(SoundManager.SoundType.bgm,SoundManager.bgmSoundName.synopsis.ToString(),1F);
			synopsis.gameObject.SetActive(true);
			Spine.TrackEntry trackEntry = synopsis.state.SetAnimation( 0, "animation", false );
			trackEntry.End += trackEntry_End;
			PlayerPrefsManager.playCount++;
		}
		else
		{
			HideUI();
			Singleton<GameSystem>.Instance.GameStart();
		}
	}


	void OnPlayerConnected ()
	{
		// Unsubscribes first so boss achievements are reported once per connection subscription.
		UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
		
		foreach(MonsterData monsterInfo in MonsterTable.monsterList.Values)
		{
			if(monsterInfo.isBoss && UserRecord.huntingRecord.GetHuntingCount(monsterInfo.monsterID) > 0)
			{
				// Every boss hunted at least once reports its lowercased English name as the
				// achievement id, with an increment of 100.
				Singleton<UM_GameServiceManager>.Instance.IncrementAchievement(monsterInfo.m_name[(int)LangPack.LangType.ENG].ToLower(), 100);
			}
		}
	}

	
	void trackEntry_End (Spine.AnimationState state, int trackIndex)
	{
		titleAnimation.state.ClearTracks();
		titleAnimation.gameObject.SetActive(false);
		HideUI ();
		state.GetCurrent(0).End -= trackEntry_End;
		Singleton<GameSystem>.Instance.GameStart();
	}
}
