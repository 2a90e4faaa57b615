using System.Collections.Generic;

/// <summary>
/// The loading overlay: shown while any key is held.
/// </summary>
public static class Loading
{
	private static List<string> mKeys = new List<string>();

	public static bool isShow { get { return mKeys.Count > 0; } }
	public static IEnumerable<string> keys { get { return mKeys; } }

	public static void Enable(string key)
	{
		if (!mKeys.Contains(key))
			mKeys.Add(key);
	}

	public static void Disable(string key)
	{
		mKeys.Remove(key);
	}
}
