using UnityEngine;

/// <summary>
/// A label that shows LangPack.Get(key) in the current language's font.
/// </summary>
public class LangPackUI : MonoBehaviour
{
	public string key;
	public UILabel label;

	void Start()
	{
		OnChangeLang();
	}

	public void OnChangeLang()
	{
		label.text = LangPack.Get(key);
		label.trueTypeFont = LangPack.GetFont();
	}
}
