/*
 * Builds the GameObjects that the scene and prefab builders share. Child makes an object under a
 * parent at a local position with unit scale, and the other helpers start from it: a label, a
 * button wired to a method, a language-keyed label, or a Spine animation. Skeleton turns compact
 * "name:duration" strings into animation data that Build.Spine attaches.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Small helpers the scene and prefab builders share: a child with a component, placeholder art.</summary>
static class Build
{
	/// <summary>
	/// GameHost names layer 8 "Object" at start-up. Scenes puts the free button on layer 5.
	/// </summary>
	public const int ObjectLayer = 8;
	public const int UILayer = 5;

	public static GameObject Child(Transform parent, string name, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		// The parent is set before position and scale, so both are read in the parent's space. A
		// scale of one lets the child take on the parent's scale.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.transform.localScale = Vector3.one;
		return go;
	}

	public static T Child<T>(Transform parent, string name, float x = 0f, float y = 0f) where T : Component
	{
		return Child(parent, name, x, y).AddComponent<T>();
	}

	public static UILabel Label(Transform parent, string name, string text = "", float x = 0f, float y = 0f)
	{
		UILabel label = Child<UILabel>(parent, name, x, y);
		label.text = text;
		return label;
	}

	/// <summary>A button whose On Click list calls the script's method.</summary>
	public static UIButton Button(Transform parent, string name, MonoBehaviour target, string method)
	{
		UIButton button = Child<UIButton>(parent, name);
		// GameHost.Click finds wired buttons by this delegate's target type and method name, so
		// the name must match a method on the target's type.
		button.onClick.Add(new EventDelegate(target, method));
		return button;
	}

	/// <summary>A label that shows a language key (LangPackUI).</summary>
	public static UILabel LangLabel(Transform parent, string key)
	{
		UILabel label = Label(parent, key);
		LangPackUI lang = label.gameObject.AddComponent<LangPackUI>();
		lang.key = key;
		lang.label = label;
		return label;
	}

	/// <summary>Placeholder Spine data: animations "name:duration" (or "name:duration:event time").</summary>
	public static SkeletonDataAsset Skeleton(string name, string[] animations, IEnumerable<string> skins = null, string[] slots = null, string[] bones = null)
	{
		Spine.SkeletonData data = new Spine.SkeletonData();
		foreach (string animation in animations)
		{
			// For example, "start:2:0.8" gives animation "start" lasting 2 with one event at 0.8,
			// and "walk:1" has no events. Each entry needs a name and a duration, and any parts
			// after the third are ignored.
			string[] parts = animation.Split(':');
			float[] events = parts.Length > 2 ? new[] { float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture) } : new float[0];
			data.animations.Add(new Spine.Animation(parts[0], float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture), events));
		}
		if (skins != null) data.skins.AddRange(skins);
		if (slots != null) data.slots.AddRange(slots);
		if (bones != null)
			foreach (string bone in bones)
				data.bones.Add(new Spine.Bone(bone, 0f, 0.5f));
		return new SkeletonDataAsset { name = name, skeletonData = data };
	}

	public static SkeletonAnimation Spine(Transform parent, string name, SkeletonDataAsset data, float x = 0f, float y = 0f)
	{
		SkeletonAnimation animation = Child<SkeletonAnimation>(parent, name, x, y);
		animation.skeletonDataAsset = data;
		animation.gameObject.AddComponent<MeshRenderer>();
		return animation;
	}
}
