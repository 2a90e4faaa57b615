using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does Unity's part: registers the scenes and prefabs, loads "splash", runs frames of 1/30 s and takes
/// the typed commands (see README).
/// </summary>
public class GameHost
{
	public const float FrameTime = 1f / 30f;

	public GameHost(string dataPath, RuntimePlatform platform = RuntimePlatform.Android, bool reset = false, int seed = 0)
	{
		// Each run starts as a new process would: no objects, fresh records and services.
		EngineLoop.Reset();
		PopupUI.popupStack.Clear();
		UserRecord.hunterRecord = new UserRecord.HunterRecord("Hunter");
		UserRecord.jeffRecord = new UserRecord.HunterRecord("Jeff");
		UserRecord.wealthRecord = new UserRecord.WealthRecord();
		UserRecord.huntingRecord = new UserRecord.HuntingRecord();
		UserRecord.inventoryRecord = new UserRecord.InventoryRecord();
		UnityEngine.Advertisements.Advertisement.Reset();
		UM_GameServiceManager.ResetService();
		UM_InAppPurchaseManager.StandIn.Reset();
		UnityEngine.Random.InitState(seed);
		Application.platform = platform;
		Application.persistentDataPath = dataPath;
		LayerMask.DefineLayer(Build.ObjectLayer, "Object");
		Scenes.dataReset = reset;
		Scenes.Register();
		Prefabs.Register();
		EngineLoop.LoadScene("splash");
	}

	public bool quit { get { return EngineLoop.quitRequested; } }

	public void Frames(int count)
	{
		for (int i = 0; i < count && !quit; i++)
			EngineLoop.Step(FrameTime);
	}

	public void Wait(float seconds)
	{
		Frames((int)Math.Round(seconds / FrameTime));
	}

	/// <summary>Runs one typed command and gives back what it prints.</summary>
	public string Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return string.Empty;
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		string[] args = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
		case "frames": Frames(int.Parse(arg)); return string.Empty;
		case "wait": Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); return string.Empty;
		case "touch": Input.BeginTouch(new Vector2(float.Parse(args[0]), float.Parse(args[1]))); return string.Empty;
		case "move": Input.MoveTouch(new Vector2(float.Parse(args[0]), float.Parse(args[1]))); return string.Empty;
		case "release": Input.EndTouch(); return string.Empty;
		case "click": return Click(arg);
		case "row": return Row(int.Parse(arg));
		case "ok": return PopupButton("OK");
		case "cancel": return PopupButton("Cancel");
		case "input": return TopPopup(popup => popup.GetComponentInChildren<UIInput>(true).value = arg);
		case "select": return Select(arg);
		case "key":
			Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
			Frames(1);
			return string.Empty;
		case "send": return Send(args, arg);
		case "pause": EngineLoop.Broadcast("OnApplicationPause", true); return string.Empty;
		case "resume": EngineLoop.Broadcast("OnApplicationPause", false); return string.Empty;
		case "quit": Application.Quit(); return string.Empty;
		case "show": return Show.Screen();
		}
		return "unknown command: " + words[0];
	}

	static Type FindType(string name)
	{
		return typeof(GameSystem).Assembly.GetType(name) ?? typeof(EngineLoop).Assembly.GetType(name);
	}

	static bool IsOn(UIButton button)
	{
		Collider2D collider = button.GetComponent<Collider2D>();
		return button.gameObject.activeInHierarchy && button.isEnabled && (collider == null || collider.enabled);
	}

	/// <summary>
	/// A tap on the button: its wired handlers run, unless the game has switched it off (or hides it).
	/// </summary>
	static string Press(UIButton button)
	{
		if (button == null || !IsOn(button))
			return "the button is off";
		EventDelegate.Execute(button.onClick);
		return string.Empty;
	}

	/// <summary>
	/// A button press: presses the button wired to the method on an object of the type. A method no
	/// button is wired to is called on the active object of the type; words after it fill the method's
	/// string parameters in order, other parameters (callbacks) are left empty.
	/// </summary>
	static string Click(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string target = words.Length > 0 ? words[0] : string.Empty;
		int dot = target.LastIndexOf('.');
		Type type = dot > 0 ? FindType(target.Substring(0, dot)) : null;
		if (type == null)
			return "unknown type: " + target;
		UnityEngine.Object obj = UnityEngine.Object.FindObjectOfType(type);
		if (obj == null)
			return "no active " + type.Name;
		MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.Where(m => m.Name == target.Substring(dot + 1)).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
		if (method == null)
			return "unknown method: " + target;
		UIButton[] wired = EngineLoop.LiveObjects().SelectMany(go => go.GetComponents<UIButton>())
			.Where(button => button.onClick.Any(handler => type.IsInstanceOfType(handler.target) && handler.methodName == method.Name)).ToArray();
		if (wired.Length > 0)
			return Press(wired.FirstOrDefault(IsOn));
		int next = 1;
		object[] args = method.GetParameters().Select(p => p.ParameterType == typeof(string) && next < words.Length ? words[next++] : null).ToArray();
		method.Invoke(obj, args);
		return string.Empty;
	}

	static string Row(int index)
	{
		HAGrid grid = UnityEngine.Object.FindObjectOfType<HAGrid>();
		if (grid == null || index < 0 || index >= grid.items.Count)
			return "no row " + index;
		return Press(grid.items[index].button);
	}

	static string TopPopup(Action<PopupUI> action)
	{
		if (PopupUI.popupStack.Count == 0)
			return "no popup";
		action(PopupUI.popupStack.Peek());
		return string.Empty;
	}

	/// <summary>The top popup's button of that name, as its prefab wires it.</summary>
	static string PopupButton(string name)
	{
		if (PopupUI.popupStack.Count == 0)
			return "no popup";
		return Press(PopupUI.popupStack.Peek().GetComponentsInChildren<UIButton>(true).FirstOrDefault(button => button.name == name));
	}

	/// <summary>Picks the value in the open list and runs its change handlers.</summary>
	static string Select(string value)
	{
		UIPopupList list = UnityEngine.Object.FindObjectOfType<UIPopupList>();
		if (list == null)
			return "no list";
		if (!list.items.Contains(value))
			return "not in the list: " + string.Join(", ", list.items);
		list.value = value;
		EventDelegate.Execute(list.onChange);
		return string.Empty;
	}

	/// <summary>A message from the device side (UnitySendMessage): object, method, argument.</summary>
	static string Send(string[] args, string line)
	{
		if (args.Length < 2)
			return "send Object Method [ARG]";
		GameObject target = EngineLoop.LiveObjects().FirstOrDefault(go => go.name == args[0] && go.activeInHierarchy);
		if (target == null)
			return "no object " + args[0];
		string rest = line.Substring(line.IndexOf(args[1], args[0].Length, StringComparison.Ordinal) + args[1].Length).Trim();
		target.SendMessage(args[1], rest);
		return string.Empty;
	}
}
