/*
 * Builds the objects of the "splash" and "main" scenes and wires their fields together. Register
 * maps each name to its builder, and GameHost loads "splash" by that name. MainScene creates the
 * managers, the stage's guide lines and the field. It then creates an ObjectManager that shares
 * the field's hunters and wall, the game camera, and a UI root. Under the UI root, UIManager holds
 * the wall, title and main UI built by the helpers below.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>The objects of the game's two scenes, "splash" and "main", built and wired in code.</summary>
static class Scenes
{
	/// <summary>
	/// GameHost sets this before Register, and MainScene copies it into GameSystem when the main
	/// scene is built.
	/// </summary>
	public static bool dataReset;

	public static void Register()
	{
		EngineLoop.RegisterScene("splash", SplashScene);
		EngineLoop.RegisterScene("main", MainScene);
	}

	static void SplashScene()
	{
		UIRoot root = Build.Child<UIRoot>(null, "UI Root");
		SplashUI splash = Build.Child<SplashUI>(root.transform, "Splash");
		splash.uiRoot = root;
		// The splash's camera, animation and four widgets are all created here, so SplashUI gets
		// non-empty references.
		splash.uiCamera = Build.Child<Camera>(root.transform, "Camera");
		splash.splashAnimation = splash.gameObject.AddComponent<Animation>();
		splash.bg_1 = Build.Child<UIWidget>(splash.transform, "BG_1");
		splash.bg_2 = Build.Child<UIWidget>(splash.transform, "BG_2");
		splash.logo_1 = Build.Child<UIWidget>(splash.transform, "Logo_1");
		splash.logo_2 = Build.Child<UIWidget>(splash.transform, "Logo_2");
	}

	static void MainScene()
	{
		GameSystem game = Build.Child<GameSystem>(null, "GameSystem");
		game.dataReset = dataReset;
		Build.Child<Manager4Game>(null, "Manager4Game");
		Build.Child<OpenClikManager>(null, "OpenClikManager");
		Build.Child<CloudManager>(null, "CloudManager");
		Build.Child<EffectObjectPool>(null, "EffectObjectPool");
		SoundManager sound = Build.Child<SoundManager>(null, "SoundManager");
		sound.bgmSource = Build.Child<AudioSource>(sound.transform, "BGM");
		sound.effectSource = Build.Child<AudioSource>(sound.transform, "Effect");

		StageManager stage = Build.Child<StageManager>(null, "StageManager");
		GuideLines(stage);

		WallUI wallUI = Field();
		ObjectManager objects = Build.Child<ObjectManager>(null, "ObjectManager");
		// ObjectManager and WallUI refer to the same hunter, jeff and wall instances.
		objects.player = wallUI.hunter;
		objects.npc = wallUI.jeff;
		objects.wall = wallUI.wall;

		Camera camera = Build.Child<Camera>(null, "GameCamera", 0f, 0f);
		camera.transform.localPosition = new Vector3(0f, 0f, -10f);
		camera.orthographicSize = 5.68f;
		AnimController anim = camera.gameObject.AddComponent<AnimController>();
		anim.ingameCamera = camera.gameObject.AddComponent<tk2dCamera>();
		// This rectangle spans x from -3 to 3 and y from -4.5 to 4.5.
		anim.animArea = new Rect(-3f, -4.5f, 6f, 9f);
		anim.cachedAnimTransform = Build.Child(null, "Marker").transform;
		anim.gamebg = Build.Child(null, "GameBG").transform;

		// The UI root sits at x 100, away from the game objects around the origin.
		UIRoot root = Build.Child<UIRoot>(null, "UI Root", 100f, 0f);
		Camera uiCamera = Build.Child<Camera>(root.transform, "UICamera");
		uiCamera.transform.localPosition = new Vector3(0f, 0f, -10f);
		uiCamera.orthographicSize = 1f;
		anim.uiCamera = uiCamera;

		UIManager ui = Build.Child<UIManager>(root.transform, "UIManager");
		ui.wallUI = wallUI;
		ui.titleUI = Title(ui.transform);
		ui.mainUI = MainUI(ui.transform);
	}

	/// <summary>Paths across the field: three for normal monsters, the last for the boss (enter, stop before the wall, leave).</summary>
	static void GuideLines(StageManager stage)
	{
		// Each array holds x,y pairs, so its length must be even. The first line has five points,
		// starting at (-4.5, 3) and ending at (4.5, -2.5). The fourth line has four.
		float[][] lines =
		{
			new[] { -4.5f, 3f, -1.5f, 2f, 1.5f, 0.5f, -1f, -1.5f, 4.5f, -2.5f },
			new[] { 4.5f, 2.5f, 1.5f, 1.5f, -1.5f, 0f, 1f, -2f, -4.5f, -3f },
			new[] { 0.5f, 6.5f, 0.5f, 2.5f, -1.5f, 0.5f, 1.5f, -1f, 4.5f, -1.5f },
			new[] { 0f, 7f, 0f, -1f, 4f, -1f, 5f, 3f },
		};
		for (int i = 0; i < lines.Length; i++)
		{
			GuideLine line = Build.Child<GuideLine>(stage.transform, "GuideLine" + i);
			for (int p = 0; p < lines[i].Length; p += 2)
			{
				// The point name uses the pair index: p = 4 gives "Point2".
				GuidePoint point = Build.Child<GuidePoint>(line.transform, "Point" + p / 2, lines[i][p], lines[i][p + 1]);
				// The first three lines move at 1.5 and the fourth, the boss line, at 3.
				point.moveSpeed = i < 3 ? 1.5f : 3f;
				line.guidePoints.Add(point);
			}
			stage.guideLines.Add(line);
		}
	}

	/// <summary>The wall with the two hunters on it and their speech bubble.</summary>
	static WallUI Field()
	{
		WallUI wallUI = Build.Child<WallUI>(null, "WallUI");
		// The hunter and Jeff stand at x -1 and 1 on y -4.4, above the wall at y -5. Their sorting
		// orders are 10 and 20.
		wallUI.hunter = Prefabs.Hunter("Hunter", HunterObject.HunterType.hunter, 10, wallUI.transform, -1f, -4.4f).GetComponent<HunterObject>();
		wallUI.jeff = Prefabs.Hunter("Jeff", HunterObject.HunterType.jeff, 20, wallUI.transform, 1f, -4.4f).GetComponent<HunterObject>();

		WallObject wall = Build.Child<WallObject>(wallUI.transform, "Wall", 0f, -5f);
		wall.hpObj = Build.Child(wall.transform, "HP");
		wall.hpLabel = Build.Label(wall.hpObj.transform, "HPLabel");
		wall.gauge = Build.Child(wall.hpObj.transform, "Gauge");
		wall.gaugeSprite = Build.Child<UISprite>(wall.gauge.transform, "Fill");
		wall.tiredIcon = Build.Child(wall.transform, "FixIcon");
		wall.wallTexture = Build.Child<UITexture>(wall.transform, "Texture");
		wallUI.wall = wall;

		MessageUI message = Build.Child<MessageUI>(wallUI.transform, "MessageUI", 0f, -3.5f);
		message.bubble = Build.Child(message.transform, "Bubble");
		message.messageLabel = Build.Label(message.bubble.transform, "Text");
		// The speech bubble starts hidden.
		message.bubble.SetActive(false);
		wallUI.messageUI = message;
		return wallUI;
	}

	static TitleUI Title(Transform parent)
	{
		TitleUI title = Build.Child<TitleUI>(parent, "TitleUI");
		// The title animation "start" lasts 2 with one event at 0.8, followed by a 2-long "loop".
		title.titleAnimation = Build.Spine(title.transform, "Title", Build.Skeleton("title", new[] { "start:2:0.8", "loop:2" }));
		title.synopsis = Build.Spine(title.transform, "Synopsis", Build.Skeleton("synopsis", new[] { "animation:4" }));
		UILabel touch = Build.LangLabel(title.transform, "tap_to_start");
		// The fading component and the label it fades are on the same object.
		title.touchBtn = touch.gameObject.AddComponent<AutoAlpaAnimte>();
		title.touchBtn.widget = touch;
		title.cloutObjects = new[] { Build.Child<CloudObject>(title.transform, "Cloud1", -200f, 300f), Build.Child<CloudObject>(title.transform, "Cloud2", 100f, 200f) };
		return title;
	}

	static MainUI MainUI(Transform parent)
	{
		MainUI main = Build.Child<MainUI>(parent, "MainUI");
		Transform t = main.transform;
		// Tabs and clicks are parallel arrays of seven: entry i pairs a label key with a handler.
		// Both upgrade tabs show "tab_upgrade" and both equip tabs show "tab_equip", but each
		// calls a different method. Every button is named "Tab", so GameHost.Click tells them
		// apart only by the wired method.
		string[] tabs = { "tab_upgrade", "tab_upgrade", "tab_equip", "tab_equip", "tab_quest", "tab_skill", "tab_shop" };
		// Inside this class, MainUI names the builder method, so global:: is needed to reach the
		// MainUI type's members.
		string[] clicks = { nameof(global::MainUI.OnClickHunterUpgrade), nameof(global::MainUI.OnClickJeffUpgrade), nameof(global::MainUI.OnClickHunterEquip),
			nameof(global::MainUI.OnClickJeffEquip), nameof(global::MainUI.OnClickQuest), nameof(global::MainUI.OnClickSkill), nameof(global::MainUI.OnClickShop) };
		List<UIButton> buttons = new List<UIButton>();
		for (int i = 0; i < tabs.Length; i++)
		{
			UIButton button = Build.Button(t, "Tab", main, clicks[i]);
			Build.LangLabel(button.transform, tabs[i]);
			buttons.Add(button);
		}
		main.buttons = buttons.ToArray();
		main.subMenu = Build.Child(t, "SubMenu");
		main.subButtons = new[] { Build.Button(main.subMenu.transform, "Weapon", main, nameof(global::MainUI.OnClickWeapon)), Build.Button(main.subMenu.transform, "Armor", main, nameof(global::MainUI.OnClickArmor)) };
		// Each sub-button's sprite sits on the button's own object.
		main.subButtonTexts = new[] { main.subButtons[0].gameObject.AddComponent<UISprite>(), main.subButtons[1].gameObject.AddComponent<UISprite>() };
		main.titleObj = Build.Child(t, "Title");
		main.titleLabel = Build.Label(main.titleObj.transform, "TitleLabel");
		main.gridUI = Build.Child<HAGrid>(t, "Grid");
		main.gridUI.content = Build.Child(main.gridUI.transform, "Content").transform;
		main.beer = Build.Child(t, "Beer");
		main.ha_Icon = Build.Child<UISprite>(t, "Icon");
		// The free button is a Spine animation with skins "free" and "free_off". It is made
		// clickable by hand: UI layer, a 0.2 collider, and a UIButton wired to OnClickFree.
		main.freeBtn = Build.Spine(t, "FreeButton", Build.Skeleton("free", new[] { "idle:1" }, new[] { "free", "free_off" }), 0.55f, 0.85f);
		main.freeBtn.gameObject.layer = Build.UILayer;
		main.freeBtn.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
		main.freeBtn.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(main, nameof(global::MainUI.OnClickFree)));
		Build.LangLabel(main.freeBtn.transform, "free_reward");
		main.remainADTimeText = Build.Label(main.freeBtn.transform, "RemainTime");
		// The remaining-time label starts hidden.
		main.remainADTimeText.gameObject.SetActive(false);

		UserInfoUI info = Build.Child<UserInfoUI>(t, "UserInfoUI");
		info.userParamUIs = new ChangeNumberAnimate[6];
		// The six counters are named after UserInfoType values 0 to 5. Each has its UILabel on the
		// same object.
		for (int i = 0; i < info.userParamUIs.Length; i++)
		{
			info.userParamUIs[i] = Build.Child<ChangeNumberAnimate>(info.transform, ((UserInfoUI.UserInfoType)i).ToString());
			info.userParamUIs[i].label = info.userParamUIs[i].gameObject.AddComponent<UILabel>();
		}
		info.huntingPoint = Build.Child(info.transform, "HuntingPoint");
		info.stageLabel = Build.Label(info.transform, "Stage");
		info.stageHuntingPoint = Build.Label(info.huntingPoint.transform, "Need");
		info.bossTime = Build.Label(info.transform, "BossTime");
		main.userInfoUI = info;

		ScreenEffect effect = Build.Child<ScreenEffect>(t, "ScreenEffect");
		effect.stageFrame = Build.Child(effect.transform, "StageFrame");
		effect.stageLabel = Build.Label(effect.stageFrame.transform, "Label");
		effect.story = Build.Child(effect.transform, "Story");
		effect.storyLabel = Build.Label(effect.story.transform, "Label");
		main.screenEffect = effect;

		main.menuUI = Menu(t);
		return main;
	}

	static MenuUI Menu(Transform parent)
	{
		MenuUI menu = Build.Child<MenuUI>(parent, "MenuUI");
		Transform t = menu.transform;
		menu.backGround = Build.Child<UISprite>(t, "BackGround");
		menu.boxArea = Build.Child(t, "Box").transform;
		menu.logo = Build.Child<UIWidget>(menu.boxArea, "Logo");
		menu.credit = Build.Child<UIWidget>(menu.boxArea, "Credit");
		Build.LangLabel(menu.credit.transform, "credit_text");
		menu.rightButtonArea = Build.Child(menu.boxArea, "RightButtons").transform;
		menu.restoreButton = Build.Child(menu.rightButtonArea, "Restore");
		menu.moreGameButton = Build.Child(menu.rightButtonArea, "MoreGame").transform;
		menu.langButton = Build.Child<UISprite>(menu.boxArea, "Language");
		Build.LangLabel(menu.langButton.transform, "menu_language");
		menu.langCombo = menu.langButton.gameObject.AddComponent<UIPopupList>();
		// GameHost.Select accepts only these exact strings. It then sets the value and runs
		// onChange, which calls OnClickLang.
		menu.langCombo.items = new List<string> { "English", "한국어", "Português", "Español", "日本語", "中文" };
		menu.langCombo.onChange.Add(new EventDelegate(menu, nameof(MenuUI.OnClickLang)));
		menu.bgmButton = Build.Button(menu.boxArea, "BGM", menu, nameof(MenuUI.OnClickBGM));
		Build.LangLabel(menu.bgmButton.transform, "menu_bgm");
		menu.soundButton = Build.Button(menu.boxArea, "Sound", menu, nameof(MenuUI.OnClickSound));
		Build.LangLabel(menu.soundButton.transform, "menu_sound");
		Build.LangLabel(menu.boxArea, "menu_backup");
		Build.LangLabel(menu.boxArea, "menu_restore");
		Build.LangLabel(menu.boxArea, "menu_credit");
		// The menu is fully built and then hidden.
		menu.gameObject.SetActive(false);
		return menu;
	}
}
