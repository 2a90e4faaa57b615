// Stand-in for NGUI, the UI toolkit: widgets keep what is set on them (alpha, text, colour, sprite name,
// fill, size, uv rect, texture); nothing is drawn. UIRoot keeps the list of active roots and broadcasts
// messages to them; RealTime is the unscaled clock. A button's and a list's wired handlers are EventDelegates.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
	public int width = 100;
	public int height = 100;
	public Color color = Color.white;
}

public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}

/// <summary>A sprite atlas: the sprites it holds and their sizes.</summary>
public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		return spriteList.Find(sprite => sprite.name == name);
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	public float fillAmount = 1f;

	public UISpriteData GetAtlasSprite()
	{
		return atlas == null ? null : atlas.GetSprite(spriteName);
	}

	public void MakePixelPerfect()
	{
		UISpriteData sprite = GetAtlasSprite();
		if (sprite == null) return;
		width = sprite.width;
		height = sprite.height;
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UILabel : UIWidget
{
	public string text = "";
	public Font trueTypeFont;
}

/// <summary>A wired handler: the method of that name on the target script, as the inspector sets it.</summary>
[System.Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate() { }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate handler in list.ToArray())
			Messages.Invoke(handler.target, handler.methodName, null);
	}
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public string normalSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public string value;
	public List<EventDelegate> onChange = new List<EventDelegate>();
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public string defaultText;

	public string value
	{
		get { return label.text; }
		set { label.text = value; }
	}
}

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();
	public int manualHeight = 1136;

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }

	public static void Broadcast(string funcName)
	{
		foreach (UIRoot root in list.ToArray())
			root.BroadcastMessage(funcName);
	}
}

public static class RealTime
{
	public static float time { get { return Time.unscaledTime; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
