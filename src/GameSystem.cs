/*
 * Runs the game session as a singleton: Start loads tables and saved data, builds models and sets
 * up ad, analytics, cloud, billing and UI services, and the other methods move play from stage to
 * stage. Stage progress lives in UserRecord.huntingRecord. A stage change resets huntingPoint,
 * fully recovers player, npc and wall, saves, and plays a stage frame through MainUI before
 * StageManager starts the next stage. Interstitial readiness is mirrored in
 * IsInterstisialsAdReady, and a new load is requested whenever it is false at a stage start, clear
 * or move.
 */
using UnityEngine;
using Toast;
using Toast.Analytics;
using System;
using System.Collections.Generic;

public class GameSystem : SA.Common.Pattern.Singleton<GameSystem>
{
	public bool dataReset;

	public bool IsInterstisialsAdReady;

	public System.Action admobShowCallback;

    private void Start()
    {
		TableLoad ();
		// The wipe must come before PlayerPrefsManager and UserRecord read saved data, or the old
		// values would already be loaded.
		if (dataReset) {
			PlayerPrefs.DeleteAll();
		}
        PlayerPrefsManager.GetPlayerPrefsData ();
		UserRecord.LoadData ();
        LangPack.LoadTable();

		StageManager.Instance.Init (true);
		ObjectManager.Instance.player.CreateModel ();
		ObjectManager.Instance.npc.CreateModel ();

        if (Application.platform == RuntimePlatform.Android)
        {
			ChartboostSDK.Chartboost.setShouldPauseClickForConfirmation(false);
			ChartboostSDK.Chartboost.setAutoCacheAds(true);
			ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
		}
		GameAnalytics.setDebugMode(false);

		switch(Application.platform) {
			case RuntimePlatform.Android:
				UnityEngine.Advertisements.Advertisement.Initialize("YOUR_ANDROID_GAME_ID");
				break;

			case RuntimePlatform.IPhonePlayer:
				UnityEngine.Advertisements.Advertisement.Initialize("YOUR_IOS_GAME_ID");
				break;
		}


		GameAnalytics.initializeSdk("YOUR_APP_KEY", "YOUR_COMPANY_ID", "1.0", false);
		GameAnalytics.traceActivation();

		ADMobInit ();
		CloudManager.Instance.init ();

        // Connects billing at startup; the result is only logged.
        BillingManager.LoadStore((bool success) =>
        {
            Debug.Log("LoadStord : " + success);
        });

		UIManager.Instance.Init ();
	}

	private void HandleActionPermissionsRequestCompleted (AN_GrantPermissionsResult res)
	{
		Debug.Log ("HandleActionPermissionsRequestCompleted");
		
		// Only logs each requested permission and its state.
		foreach (KeyValuePair<AN_Permission, AN_PermissionState> kvp in res.RequestedPermissionsState) {
			Debug.Log (kvp.Key + " / " + kvp.Value.ToString());
			
		}
	}

	public void GameStart ()
	{
		if (IsInterstisialsAdReady == false) {
			LoadInterstitialAd ();
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			OpenClikManager.instance.Request(OpenClikManager.AdType.Interstitial);
		}


		// Submits to the "rank" board only when the score stored there is lower than the current
		// max stage.
		if (UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED
            && UM_GameServiceManager.Instance.GetCurrentPlayerScore("rank").CurrencyScore< UserRecord.huntingRecord.maxStageLv) {			
		    UM_GameServiceManager.Instance.SubmitScore("rank", UserRecord.huntingRecord.maxStageLv);			
		}

        StageManager.Instance.StartStage();
		AnimController.Instance.StartCameraman ();

        // At max stage 1 or below, the tutorial popup is shown.
        if (UserRecord.huntingRecord.maxStageLv <= 1)
        {
           PopupUI.ShowTutorialPopup(UIManager.Instance.transform);
        }
	}
	
	public void GameEnd ()
	{
		UserRecord.SaveData ();
	}
	
	public void GamePause ()
	{
	}

    public void IncreaseHuntingData(MonsterData data, long meet, long gold, long wealth)
    {
        // Hunting points build up only on stages that are not multiples of 10; at stage 20 a kill
        // still adds counts and wealth but no points.
        if (UserRecord.huntingRecord.stageLv % 10 != 0)
        {
            UserRecord.huntingRecord.huntingPoint += data.huntingPoint;
        }

        UserRecord.huntingRecord.IncreaseHuntingCount(data.monsterID);
        UserRecord.wealthRecord.IncreaseWealth(meet, gold, wealth, "1");

        // Every kill checks the clear condition; when the stage is not cleared, only the stage UI
        // is refreshed.
        if (StageManager.Instance.CheckClearStage())
        {
            StageClear();
        }
		else 
		{
			UIManager.Instance.UpdateStageUI(UserInfoUI.UserInfoType.All);
		}
	}

	public void StageClear ()
	{
        // Returns when no stage is running, so a clear reported after the stage has stopped is
        // ignored.
        if (!StageManager.Instance.isStart)
            return;

		if (IsInterstisialsAdReady == false) {
			LoadInterstitialAd ();
		}

		StageManager.Instance.StopStage ();

		// The score is submitted only while playing at the highest stage reached.
		if (UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED
            && UserRecord.huntingRecord.stageLv == UserRecord.huntingRecord.maxStageLv)
		{			
			UM_GameServiceManager.Instance.SubmitScore("rank", UserRecord.huntingRecord.maxStageLv);			
		}


        // The listed stages play a story first and advance only from its callback; any other stage
        // advances at once.
        switch (UserRecord.huntingRecord.stageLv)
        {
            case 30:
            case 100:
            case 200:
            case 400:
            case 600:
            case 900:
			case 1500:
			case 2000:
				MainUI.Instance.screenEffect.ShowStageClearStory(UserRecord.huntingRecord.stageLv, delegate() {
					_NextStage();
				});
				break;

            default:
                _NextStage();
                break;
        }
    }

    private void _NextStage()
    {
		if (IsInterstisialsAdReady == false) {
			LoadInterstitialAd ();
		}

        // The old level decides how the next stage is built, so it is kept before the increment.
        int beforeStageLv = UserRecord.huntingRecord.stageLv;

        UserRecord.huntingRecord.stageLv++;
        UserRecord.huntingRecord.huntingPoint = 0;

        ObjectManager.Instance.player.FullRecovery();
        ObjectManager.Instance.npc.FullRecovery();
        ObjectManager.Instance.wall.FullRecovery();

        UIManager.Instance.UpdateStageUI(UserInfoUI.UserInfoType.All);

        // Saved after the increment and recovery, so a reload resumes at the new stage.
        UserRecord.SaveData();

        // Leaving a multiple of 10 (10 to 11) runs a full Init(true) in the frame's first callback
        // and starts play in its second; any other step (11 to 12) runs Init(false) and starts at
        // once while the frame plays.
        if (beforeStageLv % 10 == 0)
        {
            MainUI.Instance.screenEffect.StartStageFrame(UserRecord.huntingRecord.stageLv,
                delegate ()
                {
					StageManager.Instance.Init(true);
                },
                delegate ()
                {
                    StageManager.Instance.StartStage();
                    UIManager.Instance.UpdateStageUI(UserInfoUI.UserInfoType.All);
                });
        }
        else
        {
            MainUI.Instance.screenEffect.StartStageFrame(UserRecord.huntingRecord.stageLv,
                null,
                null);

			StageManager.Instance.Init(false);
            StageManager.Instance.StartStage();
            UIManager.Instance.UpdateStageUI(UserInfoUI.UserInfoType.All);
        }
    }

	public void MoveStage (int stageLv)
	{
		if (IsInterstisialsAdReady == false) {
			LoadInterstitialAd ();
		}

		StageManager.Instance.StopStage ();

		// Jumps straight to stageLv with the same reset and save as _NextStage, but always takes
		// the full Init(true) path.
		UserRecord.huntingRecord.stageLv = stageLv;
		UserRecord.huntingRecord.huntingPoint = 0;

		ObjectManager.Instance.player.FullRecovery();
		ObjectManager.Instance.npc.FullRecovery();
		ObjectManager.Instance.wall.FullRecovery();

		UserRecord.SaveData();
				MainUI.Instance.screenEffect.StartStageFrame(stageLv,
				             delegate ()
					{
							StageManager.Instance.Init(true);
					},
					delegate ()
					{
							StageManager.Instance.StartStage();
					UIManager.Instance.UpdateStageUI(UserInfoUI.UserInfoType.All);
					}
				);
	}
	
	private void OnApplicationPause (bool pauseStatus)
	{
		// Saves each time the app goes to the background.
		if (pauseStatus) {
			UserRecord.SaveData();
			GameAnalytics.traceDeactivation();

		} else {
			GameAnalytics.traceActivation();
		}
	}

	protected override void OnApplicationQuit ()
	{
        // When the app quits on a stage that is a multiple of 10 with a boss whose bossTimeCnt is
        // above zero, the stage is raised by one before saving, so quitting at stage 20 saves 21.
        if (UserRecord.huntingRecord.stageLv % 10 == 0 && StageManager.Instance.boss != null && StageManager.Instance.boss.bossTimeCnt > 0)
        {
            UserRecord.huntingRecord.stageLv++;
        }
        GameAnalytics.traceDeactivation();
        UserRecord.SaveData();
		base.OnApplicationQuit ();
	}

	public void TableLoad() {
		MonsterTable.LoadTable();
		HunterTable.LoadTable();
		WeaponTable.LoadTable();
		ArmorTable.LoadTable();
		ProductTable.LoadTable();
		StageTable.LoadTable();
		QuestTable.LoadTable();
	}


	private void LateUpdate() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
		}
	}
	
	public void ADMobInit() {
		LoadInterstitialAd ();
	}
	
	public void StartInterstitialAd () {
	}
	
	// The interstitial comes through Manager4Game's bridge; its state is mirrored in IsInterstisialsAdReady.
	public void LoadInterstitialAd() {
		Manager4Game.Instance.LoadInterstitial ();
		// The flag is read right after the load call, so readiness reflects Manager4Game's state
		// at that moment.
		if (Manager4Game.Instance.isLoadInterstitial) {
			HandleOnInterstitialLoaded ();
		} else {
			HandleOnInterstitialLoadFail ();
		}
	}
	
	public void ShowInterstitialAd(System.Action callBack) {
		admobShowCallback = callBack;
		// HandleOnInterstitialClosed runs the stored callback when the ad closes; readiness is
		// then refreshed from Manager4Game.
		Manager4Game.Instance.ShowInterstitial (HandleOnInterstitialClosed);
		IsInterstisialsAdReady = Manager4Game.Instance.isLoadInterstitial;
	}

	private void HandleOnInterstitialLoaded() {
		IsInterstisialsAdReady = true;
	}

	private void HandleOnInterstitialLoadFail() {
		IsInterstisialsAdReady = false;
	}

	private void HandleOnInterstitialClosed() {
		if (admobShowCallback != null) {
			// The slot is emptied before the call, so the callback runs once and may store a new
			// one.
			System.Action callBack = admobShowCallback;
			admobShowCallback = null;
			callBack ();
		}
	}
}
