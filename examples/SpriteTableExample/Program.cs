// Example: the game's two reusable controls on the stand-in engine.
// SpriteTable lays out a number right to left (ones digit first) with commas and an icon, then shifts
// itself so the row is aligned Left, Right or Center; UITextureSlider crops a texture to a 0..1 value.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	static string F(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }

	/// <summary>An atlas with the sprite sizes SpriteTable reads: digits (a narrow 1), a comma and an icon.</summary>
	static UIAtlas BuildAtlas()
	{
		UIAtlas atlas = EngineLoop.BuildAsset(() => new GameObject("NumberAtlas")).AddComponent<UIAtlas>();
		for (int d = 0; d <= 9; d++)
			atlas.spriteList.Add(new UISpriteData { name = "score_num_" + d, width = d == 1 ? 12 : 20, height = 28 });
		atlas.spriteList.Add(new UISpriteData { name = "score_comma", width = 8, height = 10 });
		atlas.spriteList.Add(new UISpriteData { name = "icon_gold", width = 32, height = 32 });
		return atlas;
	}

	/// <summary>
	/// A table as a scene would hold it: slots from right to left (ones, tens, hundreds, comma,
	/// thousands, ten-thousands, hundred-thousands, comma, millions) and a gold icon at the far left.
	/// Built as a prefab (no Awake) and instantiated, so Awake sees the filled list.
	/// </summary>
	static SpriteTable BuildTable(UIAtlas atlas, SpriteTable.Align align)
	{
		SpriteTableItem.ItemType[] slots = {
			SpriteTableItem.ItemType.Number, SpriteTableItem.ItemType.Number, SpriteTableItem.ItemType.Number,
			SpriteTableItem.ItemType.Comma,
			SpriteTableItem.ItemType.Number, SpriteTableItem.ItemType.Number, SpriteTableItem.ItemType.Number,
			SpriteTableItem.ItemType.Comma,
			SpriteTableItem.ItemType.Number,
			SpriteTableItem.ItemType.Icon,
		};
		GameObject prefab = EngineLoop.BuildAsset(delegate
		{
			GameObject root = new GameObject("GoldTable");
			SpriteTable table = root.AddComponent<SpriteTable>();
			for (int i = 0; i < slots.Length; i++)
			{
				GameObject go = new GameObject("Item" + i);
				go.transform.parent = root.transform;
				SpriteTableItem item = go.AddComponent<SpriteTableItem>();
				item.Type = slots[i];
				UISprite sprite = go.AddComponent<UISprite>();
				sprite.atlas = atlas;
				if (slots[i] == SpriteTableItem.ItemType.Comma) sprite.spriteName = "score_comma";
				if (slots[i] == SpriteTableItem.ItemType.Icon) sprite.spriteName = "icon_gold";
				table.spriteItemArray.Add(item);
			}
			return root;
		});
		prefab.GetComponent<SpriteTable>().align = align;
		prefab.transform.localPosition = new Vector3(100f, 0f, 0f);
		return UnityEngine.Object.Instantiate(prefab).GetComponent<SpriteTable>();
	}

	static void ShowTable(int number, SpriteTable.Align align, UIAtlas atlas)
	{
		SpriteTable table = BuildTable(atlas, align);
		table.SetNumber(number);
		EngineLoop.Step(1f / 30f); // the table shows the used slots in its Update

		Console.WriteLine("SpriteTable {0} align {1} (anchor x 100): table x {2}, total width {3}",
			number, align, F(table.transform.localPosition.x), F(table.TotalWidth));
		foreach (SpriteTableItem item in table.spriteItemArray)
		{
			if (!item.gameObject.activeSelf) continue;
			string what = item.Type == SpriteTableItem.ItemType.Number ? item.SingleDigit.ToString() : item.Type.ToString().ToLower();
			Console.WriteLine("  {0,-5} {1,-12} width {2,2}  x {3,5}  world x {4}",
				what, item.SpriteImage.spriteName, F(item.Width), F(item.transform.localPosition.x), F(item.transform.position.x));
		}
	}

	static void ShowSlider(UITextureSlider.Align align, float[] values)
	{
		GameObject root = new GameObject("Slider" + align);
		GameObject image = new GameObject("Image");
		image.transform.parent = root.transform;
		UITexture texture = image.AddComponent<UITexture>();
		texture.width = 200;
		UITextureSlider slider = root.AddComponent<UITextureSlider>();
		slider.SliderImg = texture;
		slider.align = align;
		EngineLoop.Step(1f / 30f); // Start: the slider measures its image

		Console.WriteLine("UITextureSlider {0} (image width 200)", align);
		foreach (float v in values)
		{
			slider.SetValue(v);
			Console.WriteLine("  SetValue({0,-4}) value {1,-4} uvRect {2}  position x {3}  scale x {4}",
				F(v), F(slider.GetValue()), texture.uvRect, F(image.transform.localPosition.x), F(image.transform.localScale.x));
		}
	}

	public static void Main()
	{
		EngineLoop.Reset();
		UIAtlas atlas = BuildAtlas();

		foreach (SpriteTable.Align align in new[] { SpriteTable.Align.Left, SpriteTable.Align.Right, SpriteTable.Align.Center })
			ShowTable(12345, align, atlas);

		float[] values = { 1f, 0.75f, 0.5f, 0.25f, 0f };
		ShowSlider(UITextureSlider.Align.Left, values);
		ShowSlider(UITextureSlider.Align.Right, values);
	}
}
