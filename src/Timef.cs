public static class Timef
{
	public static long timestamp { get { return 0L; } }
	public static System.DateTime time { get { return System.DateTime.Now; } }
}
