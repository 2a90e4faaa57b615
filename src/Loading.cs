public static class Loading
{
	public static void Enable(string key) { }
	public static void Disable(string key) { }
}
