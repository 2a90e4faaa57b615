public static class Timef
{
	/// <summary>
	/// Unix seconds now.
	/// </summary>
	public static long timestamp { get { return System.DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }
	public static System.DateTime time { get { return System.DateTime.Now; } }
}
