public static class Util
{
	public static int Rand(int min, int max) { return min; }
	public static float RandFloat(float min, float max) { return min; }
	public static T Parse<T>(string value) { return default(T); }
	public static void LoadTexture(string path, string name) { }
	public static string GetUTF16Encoding(string value) { return value; }
}
