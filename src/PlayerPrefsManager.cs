/*
 * Caches the settings in static fields and writes each change straight to PlayerPrefs.
 * GetPlayerPrefsData must run first for the getters to return saved values; until then they return
 * the field defaults of ENG, music on, sound on and zero plays.
 */
using UnityEngine;

/// <summary>
/// Settings kept in PlayerPrefs under plain keys: language, music, sound and play count.
/// </summary>
public static class PlayerPrefsManager
{
	private const string KEY_LANG = "LangType";
	private const string KEY_MUSIC = "Music";
	private const string KEY_SOUND = "Sound";
	private const string KEY_PLAY_COUNT = "PlayCount";

	private static int mLang = (int)LangPack.LangType.ENG;
	private static bool mMusic = true;
	private static bool mSound = true;
	private static int mPlayCount = 0;

	public static int playCount
	{
		get { return mPlayCount; }
		set {
			mPlayCount = value;
			// The setter saves at once, but PlayerPrefs.Save is not called here, so the write
			// reaches disk on Unity's own schedule.
			PlayerPrefs.SetInt(KEY_PLAY_COUNT, value);
		}
	}

	public static void GetPlayerPrefsData()
	{
		mLang = PlayerPrefs.GetInt(KEY_LANG, (int)LangPack.LangType.ENG);
		// Stored as 1 or 0, and any stored value other than 1 reads as off.
		mMusic = PlayerPrefs.GetInt(KEY_MUSIC, 1) == 1;
		mSound = PlayerPrefs.GetInt(KEY_SOUND, 1) == 1;
		mPlayCount = PlayerPrefs.GetInt(KEY_PLAY_COUNT, 0);
	}

	public static int GetLang()
	{
		return mLang;
	}

	public static void SetLangType(int langType)
	{
		mLang = langType;
		PlayerPrefs.SetInt(KEY_LANG, langType);
	}

	/// <summary>
	/// KOR goes to ENG, any other language to KOR.
	/// </summary>
	public static void ToggleLang()
	{
		if (mLang == (int)LangPack.LangType.KOR)
			SetLangType((int)LangPack.LangType.ENG);
		else
			SetLangType((int)LangPack.LangType.KOR);
	}

	public static bool IsOnMusic()
	{
		return mMusic;
	}

	public static bool IsOnSFX()
	{
		return mSound;
	}

	public static void ToggleMusic()
	{
		mMusic = !mMusic;
		PlayerPrefs.SetInt(KEY_MUSIC, mMusic ? 1 : 0);
	}

	public static void ToggleSound()
	{
		mSound = !mSound;
		PlayerPrefs.SetInt(KEY_SOUND, mSound ? 1 : 0);
	}
}
