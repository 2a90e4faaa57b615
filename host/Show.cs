/*
 * Builds a text description of the live game screen by finding scene objects on every call and
 * reading static records, so nothing is cached between calls. Screen checks for the splash first
 * and reports only it. With no UIManager it returns a fixed line. Otherwise it walks the world
 * state (stage, wealth, hunters, wall, monsters, boss timer, marker, effects), then hands the same
 * StringBuilder to _ShowUI for the screen widgets. It then adds the top popup, the hunter's
 * message, loading keys, the bridge's login and bundles, and the music, each on its own
 * newline-ended line.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>What the screen would show, as text.</summary>
static class Show
{
	/// <summary>
	/// Searches the loaded scene anew on every call via FindObjectOfType, which skips inactive
	/// objects and returns null when none is found.
	/// </summary>
	static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

	/// <summary>
	/// Strips the enum prefix and lowercases, so FSM_STATE_ID_ATTACK prints as "attack".
	/// </summary>
	static string State(FSM_STATE state) { return state.ToString().Replace("FSM_STATE_ID_", "").ToLower(); }

	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		SplashUI splash = Find<SplashUI>();
		// A present splash hides everything else; alphas 1 and 0.5 print as "splash: background
		// 1.00, logo 0.50".
		if (splash != null)
		{
			sb.AppendFormat("splash: background {0:0.00}, logo {1:0.00}\n", splash.bg_1.alpha, splash.logo_1.alpha);
			return sb.ToString();
		}
		UIManager ui = Find<UIManager>();
		if (ui == null)
			return "nothing on screen\n";

		UserRecord.HuntingRecord hunting = UserRecord.huntingRecord;
		UserRecord.WealthRecord wealth = UserRecord.wealthRecord;
		StageManager stage = Find<StageManager>();
		// The point goal falls back to 0 without stage data; stage 3 running with 40 of 100 points
		// prints "stage 3: hunting points 40 / 100".
		sb.AppendFormat("stage {0}{1}: hunting points {2} / {3}\n", hunting.stageLv, stage.isStart ? "" : " (stopped)",
			hunting.huntingPoint, stage.currentStageData == null ? 0 : stage.currentStageData.GetHuntingPoint(hunting.stageLv));
		sb.AppendFormat("wealth: meat {0}, gold {1}, god stones {2}\n", wealth.meet, wealth.gold, wealth.godStone);
		// Both the player's hunter and Jeff come from the wall UI, in that order.
		foreach (HunterObject hunter in new[] { ui.wallUI.hunter, ui.wallUI.jeff })
		{
			UserRecord.HunterRecord record = hunter.hunterRecord;
			sb.AppendFormat("{0}: HP {1:0}/{2} {3}{4}{5}, weapon {6}, armor {7}\n", record.name, hunter.hp, record.GetTotalHealth(), State(hunter.fsm.currStateID),
				hunter.isTired ? " tired" : "", hunter.isFixed ? " fixing" : "", record.GetEquipWeapon().name, record.GetEquipArmor().name);
		}
		WallObject wall = ui.wallUI.wall;
		// The wall's fixing flag is Jeff's isFixed, not a wall field.
		sb.AppendFormat("wall: HP {0:0}/{1}{2}\n", wall.hp, wall.GetFullHP(), ui.wallUI.jeff.isFixed ? " fixing" : "");

		ObjectManager objects = Find<ObjectManager>();
		Camera camera = Find<AnimController>().ingameCamera.ScreenCamera;
		foreach (MonsterObject monster in objects.monsters)
		{
			// The marker sits one unit above the finger, so the finger goes one unit below the target.
			Vector3 target = monster.cachedCollider2D.bounds.center;
			Vector3 touch = camera.WorldToScreenPoint(target - Vector3.up);
			sb.AppendFormat("monster {0}{1} Lv.{2} HP {3:0}/{4:0}{5} {6}, touch at {7:0} {8:0}\n", monster.monsterData.name, monster.isBoss ? " (boss)" : "",
				monster.lv, monster.hp, monster.maxHp, monster.hpGauge.bossMarkObj.activeSelf ? " gauge with boss mark" : "", State(monster.fsm.currStateID), touch.x, touch.y);
		}
		MonsterObject boss = stage.boss;
		if (boss != null && boss.isStartBossTime)
			sb.AppendFormat("boss time: {0:0} s left\n", Mathf.Max(boss.bossTime - boss.bossTimer, 0f));

		AnimController anim = Find<AnimController>();
		if (anim.cachedAnimTransform.gameObject.activeSelf)
			sb.AppendFormat("marker at {0}\n", anim.cachedAnimTransform.position);
		// Only active pooled effects are named: wealth effects by their label, drops as "drop"
		// plus type, others by the name given to Show.
		List<string> effects = Find<EffectObjectPool>().objects.Where(e => e.gameObject.activeSelf)
			.Select(e => e is WealthEffect ? ((WealthEffect)e).label.text : e is DropItemEffect ? "drop " + ((DropItemEffect)e).type : e.effectName).ToList();
		if (effects.Count > 0)
			sb.AppendFormat("effects: {0}\n", string.Join(", ", effects));

		_ShowUI(sb, ui);

		if (PopupUI.popupStack.Count > 0)
		{
			PopupUI popup = PopupUI.popupStack.Peek();
			sb.AppendFormat("popup {0}: \"{1}\" \"{2}\"", popup.popupType, popup.titleLabel.text, popup.descLabel.text);
			// The true argument also finds an input on an inactive child.
			UIInput input = popup.GetComponentInChildren<UIInput>(true);
			if (input != null)
				sb.AppendFormat(" input \"{0}\"", input.value);
			TutorialPopup tutorial = popup as TutorialPopup;
			if (tutorial != null)
				sb.AppendFormat(" image {0}", System.Array.FindLastIndex(tutorial.tutorialImgs, img => img.activeSelf) + 1);
			sb.Append('\n');
		}
		string message = ui.wallUI.messageUI.currentMessage;
		if (message != null)
			sb.AppendFormat("hunter says: \"{0}\"\n", message);
		if (Loading.isShow)
			sb.AppendFormat("loading: {0}\n", string.Join(", ", Loading.keys));
		Manager4Game bridge = Find<Manager4Game>();
		if (bridge != null && (bridge.isLogin || bridge.bundleList.Count > 0))
			sb.AppendFormat("bridge: {0}{1}\n", bridge.isLogin ? (bridge.isMember ? "signed in as " + bridge.id + " (" + bridge.user.nickName + ")" : "signed in as a guest") : "signed out",
				string.Concat(bridge.bundleList.Values.Select(b => string.Format(", bundle {0} \"{1}\" {2} credits for {3} {4}", b.productID, b.title, b.credits, b.price, b.currency))));
		AudioSource bgm = SoundManager.instance.bgmSource;
		sb.AppendFormat("bgm: {0}\n", bgm.isPlaying ? bgm.clip.name : "off");
		return sb.ToString();
	}

	static void _ShowUI(StringBuilder sb, UIManager ui)
	{
		TitleUI title = ui.titleUI;
		// The title and main checks are independent, so both screens print when both are active in
		// the hierarchy.
		if (title.gameObject.activeInHierarchy)
		{
			sb.Append("screen: title");
			if (title.touchBtn.gameObject.activeSelf)
				sb.AppendFormat(", touch button{0} \"{1}\"", title.touchBtn.isPlaying ? " blinking" : "", title.touchBtn.widget.GetComponent<UILabel>().text);
			if (title.synopsis.gameObject.activeSelf)
				sb.Append(", synopsis playing");
			sb.Append('\n');
		}
		MainUI main = ui.mainUI;
		if (!main.gameObject.activeInHierarchy)
			return;
		sb.AppendFormat("screen: main, tab {0}", main.State);
		if (main.subMenu.activeSelf)
			sb.AppendFormat(", sub tab {0}", main.subButtons[0].isEnabled ? "armor" : "weapon");
		else
			sb.AppendFormat(", \"{0}\"", main.titleLabel.text);
		UserInfoUI info = main.userInfoUI;
		// Values are copied from the HUD labels as displayed, in fixed slot order: 0 meat, 1 gold,
		// 2 god stones, 3 and 4 the two levels; slot 5 holds the points.
		sb.AppendFormat(", HUD \"{0}\" meat {1} gold {2} god stones {3} Hunter Lv.{4} Jeff Lv.{5}", info.stageLabel.text, info.userParamUIs[0].label.text,
			info.userParamUIs[1].label.text, info.userParamUIs[2].label.text, info.userParamUIs[3].label.text, info.userParamUIs[4].label.text);
		if (info.huntingPoint.activeSelf)
			sb.AppendFormat(" points {0}/{1}", info.userParamUIs[5].label.text, info.stageHuntingPoint.text);
		if (info.bossTime.gameObject.activeSelf)
			sb.AppendFormat(" boss time {0}", info.bossTime.text);
		// "ready" is printed whenever the remaining-ad-time text is hidden.
		sb.AppendFormat(", free {0}\n", main.remainADTimeText.gameObject.activeSelf ? main.remainADTimeText.text : "ready");
		ScreenEffect effect = main.screenEffect;
		if (effect.stageFrame.activeSelf)
			sb.AppendFormat("frame: \"{0}\"\n", effect.stageLabel.text);
		if (effect.story.activeSelf)
			sb.AppendFormat("story: \"{0}\"\n", effect.storyLabel.text);
		List<HAGridItem> rows = main.gridUI.items;
		for (int i = 0; i < rows.Count; i++)
		{
			HAGridItem row = rows[i];
			sb.AppendFormat("row {0}: {1} | {2} | {3} | [{4}]{5}\n", i, row.nameLabel.text, row.infoLabel.text, row.priceLabel.text,
				row.buttonLabel.text, row.button.isEnabled ? "" : " (off)");
		}
		if (main.menuUI.gameObject.activeSelf)
			sb.AppendFormat("menu: open, showing {0}, language {1}, bgm {2}, sound {3}\n", main.menuUI.credit.alpha >= 1f ? "credits" : "logo",
				main.menuUI.langCombo.value, main.menuUI.bgmButton.normalSprite, main.menuUI.soundButton.normalSprite);
	}
}
