public static class PlayerPrefsManager
{
	public static int playCount { get; set; }
	public static void GetPlayerPrefsData() { }
	public static int GetLang() { return 1; }
	public static void SetLangType(int langType) { }
	public static void ToggleLang() { }
	public static bool IsOnMusic() { return true; }
	public static bool IsOnSFX() { return true; }
	public static void ToggleMusic() { }
	public static void ToggleSound() { }
}
