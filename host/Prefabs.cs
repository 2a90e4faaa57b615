/*
 * Registers a factory for every prefab path the game loads, and each factory builds a fresh object
 * when it is called. The monster and weapon tables are loaded first because the model prefab paths
 * are taken from their rows. Monster shells, hunters, gauges, grid rows, effects and popups are
 * assembled from Build helpers. The fields they wire up are the ones the game's components read.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The prefabs the game loads through Resources, built in code with blank placeholder art.</summary>
static class Prefabs
{
	public static void Register()
	{
		MonsterTable.LoadTable();
		WeaponTable.LoadTable();
		// Each distinct model gets one prefab. A model named A is registered as "Monster/A/A".
		foreach (string model in MonsterTable.monsterList.Values.Select(data => data.model).Distinct())
		{
			string name = model;
			EngineLoop.RegisterPrefab(string.Format("Monster/{0}/{0}", name), () => MonsterModel(name));
		}
		// Every weapon model gets a prefab for each of the two hunter types. For example, type
		// hunter with model M gives name "hunter_M" and path "Hunter/hunter_M/hunter_M".
		foreach (HunterObject.HunterType type in new[] { HunterObject.HunterType.hunter, HunterObject.HunterType.jeff })
			foreach (string model in WeaponTable.modelList)
			{
				string name = string.Format("{0}_{1}", type, model);
				EngineLoop.RegisterPrefab(string.Format("Hunter/{0}/{0}", name), () => HunterModel(name));
			}
		// The same shell factory serves both paths.
		EngineLoop.RegisterPrefab("Monster/Monster", Monster);
		EngineLoop.RegisterPrefab("Unit/Monster", Monster);
		EngineLoop.RegisterPrefab("Unit/Hunter", () => Hunter("Hunter", HunterObject.HunterType.hunter, 0));
		EngineLoop.RegisterPrefab("UI/HPGauge", HPGauge);
		EngineLoop.RegisterPrefab("UI/GridItem", GridItem);
		EngineLoop.RegisterPrefab("Effect/wealthEffect", () => Effect<WealthEffect>("wealthEffect", 0.8f));
		EngineLoop.RegisterPrefab("Effect/dropItem", () => Effect<DropItemEffect>("dropItem", 0.8f));
		EngineLoop.RegisterPrefab("Effect/captured", () => Effect<EffectObject>("captured", 0.4f));
		EngineLoop.RegisterPrefab("Effect/lucky", () => Effect<EffectObject>("lucky", 0.6f));
		// Each PopupType value gets its own path, such as "Popup/TutorialPopup". The value is
		// copied so that each factory builds its own type.
		foreach (PopupUI.PopupType type in System.Enum.GetValues(typeof(PopupUI.PopupType)))
		{
			PopupUI.PopupType popupType = type;
			EngineLoop.RegisterPrefab(string.Format("Popup/{0}Popup", type), () => Popup(popupType));
		}
	}

	/// <summary>The shell of a monster: MonsterObject with the model's parent and a shadow.</summary>
	static GameObject Monster()
	{
		GameObject go = new GameObject("Monster");
		go.layer = Build.ObjectLayer;
		go.tag = "Monster";
		MonsterObject monster = go.AddComponent<MonsterObject>();
		monster.modelParent = Build.Child(go.transform, "ModelParent").transform;
		monster.shadow = Build.Child(go.transform, "Shadow").transform;
		return go;
	}

	static GameObject MonsterModel(string model)
	{
		// The skins of every monster row that uses this model, each listed once.
		IEnumerable<string> skins = MonsterTable.monsterList.Values.Where(data => data.model == model).Select(data => data.skin).Distinct();
		SkeletonDataAsset data = Build.Skeleton(model, new[] { "walk:1", "idle:1", "idle_start:0.3", "idle_end:0.3", "attack:0.6" }, skins, null, new[] { "body" });
		SkeletonAnimation animation = Build.Spine(null, model, data);
		BoxCollider2D collider = animation.gameObject.AddComponent<BoxCollider2D>();
		// A 1.2 by 1.2 box offset up by 0.6 spans y from 0 to 1.2, so it rises from the model's
		// origin.
		collider.size = new Vector2(1.2f, 1.2f);
		collider.offset = new Vector2(0f, 0.6f);
		return animation.gameObject;
	}

	static GameObject HunterModel(string name)
	{
		// Every hunter model is offered every armor skin.
		IEnumerable<string> skins = ArmorTable.armorList.Values.Select(data => data.skin).Distinct();
		return Build.Spine(null, name, Build.Skeleton(name, new[] { "idle:1", "ready:0.5", "attack:0.3", "fix:1" }, skins, new[] { "weapon" })).gameObject;
	}

	/// <summary>A hunter on the wall with his HP gauge and tired icon (also the Unit/Hunter prefab).</summary>
	public static GameObject Hunter(string name, HunterObject.HunterType type, int sortingOrder, Transform parent = null, float x = 0f, float y = 0f)
	{
		HunterObject hunter = Build.Child<HunterObject>(parent, name, x, y);
		hunter.hunterType = type;
		hunter.sortingOrder = sortingOrder;
		// The gauge sits 0.4 below the hunter and the tired icon 1.2 above.
		hunter.gauge = Build.Child<UISprite>(hunter.transform, "HPGauge", 0f, -0.4f);
		hunter.tiredIcon = Build.Child(hunter.transform, "TiredIcon", 0f, 1.2f);
		return hunter.gameObject;
	}

	static GameObject HPGauge()
	{
		UnitHPGauge gauge = Build.Child<UnitHPGauge>(null, "HPGauge");
		gauge.offset = Build.Child(gauge.transform, "Offset").transform;
		gauge.sliderMeshs = new MeshRenderer[3];
		// The three meshes are named after SliderMeshType values 0 to 2. The slider drives only
		// the middle one.
		for (int i = 0; i < 3; i++)
			gauge.sliderMeshs[i] = Build.Child<MeshRenderer>(gauge.offset, ((UnitHPGauge.SliderMeshType)i).ToString());
		gauge.slider = gauge.sliderMeshs[1].gameObject.AddComponent<UIMeshSlider>();
		gauge.slider.SliderImg = gauge.sliderMeshs[1];
		gauge.bossMarkObj = Build.Child(gauge.offset, "BossMark", -1f, 0f);
		gauge.bossMark = gauge.bossMarkObj.AddComponent<SpriteRenderer>();
		return gauge.gameObject;
	}

	static GameObject GridItem()
	{
		HAGridItem item = Build.Child<HAGridItem>(null, "GridItem");
		item.nameLabel = Build.Label(item.transform, "Name");
		item.infoLabel = Build.Label(item.transform, "Info");
		item.priceLabel = Build.Label(item.transform, "Price");
		// The row's button calls the item's own handler. GameHost.Row presses
		// grid.items[index].button.
		item.button = Build.Button(item.transform, "Button", item, nameof(HAGridItem.OnClickButton));
		item.buttonLabel = Build.Label(item.button.transform, "Label");
		return item.gameObject;
	}

	static GameObject Effect<T>(string name, float lifeTime) where T : EffectObject
	{
		T effect = Build.Child<T>(null, name);
		effect.lifeTime = lifeTime;
		// Only these two subtypes get extra parts: a value label for WealthEffect and an icon for
		// DropItemEffect. A plain EffectObject gets neither.
		if (effect is WealthEffect)
			(effect as WealthEffect).label = Build.Label(effect.transform, "Value");
		if (effect is DropItemEffect)
			(effect as DropItemEffect).icon = Build.Child<SpriteRenderer>(effect.transform, "Icon");
		return effect.gameObject;
	}

	static GameObject Popup(PopupUI.PopupType type)
	{
		GameObject go = new GameObject(type + "Popup");
		PopupUI popup;
		switch (type)
		{
		case PopupUI.PopupType.Tutorial:
			TutorialPopup tutorial = go.AddComponent<TutorialPopup>();
			tutorial.tutorialImgs = new GameObject[5];
			for (int i = 0; i < tutorial.tutorialImgs.Length; i++)
				tutorial.tutorialImgs[i] = Build.Child(go.transform, "Tutorial" + (i + 1));
			popup = tutorial;
			break;
		case PopupUI.PopupType.TimeMachine:
			TimeMachinePopup timeMachine = go.AddComponent<TimeMachinePopup>();
			timeMachine.inputText = Build.Child<UIInput>(go.transform, "Input");
			timeMachine.inputText.label = Build.Label(timeMachine.inputText.transform, "Label");
			popup = timeMachine;
			break;
		// Types without a case get a plain PopupUI with the shared box, labels and buttons.
		default:
			popup = go.AddComponent<PopupUI>();
			break;
		}
		popup.boxArea = Build.Child(go.transform, "Box").transform;
		popup.titleLabel = Build.Label(popup.boxArea, "Title");
		popup.descLabel = Build.Label(popup.boxArea, "Desc");
		// GameHost.PopupButton finds these buttons by the names "OK" and "Cancel", so those names
		// must stay. On the time machine popup, OK starts the time machine instead of calling
		// OnClickOK.
		Build.Button(popup.boxArea, "OK", popup, popup is TimeMachinePopup ? nameof(TimeMachinePopup.StartTimeMachine) : nameof(PopupUI.OnClickOK));
		Build.Button(popup.boxArea, "Cancel", popup, nameof(PopupUI.OnClickCancel));
		return go;
	}
}
