// Stand-in for a cloud save service (the platform's saved-games store): it keeps the opened snapshot in
// a file in the data folder instead of on a server.
using System;
using System.IO;

public static class CloudSave
{
	static string s_snapshot;

	public static void Open(string snapshotName)
	{
		s_snapshot = snapshotName;
	}

	static string FilePath { get { return Path.Combine(UnityEngine.Application.persistentDataPath, "cloud_" + s_snapshot + ".txt"); } }

	public static void Write(string data, Action<bool, string> callBack)
	{
		if (s_snapshot == null)
		{
			callBack(false, "The cloud save is not open.");
			return;
		}
		Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);
		File.WriteAllText(FilePath, data);
		callBack(true, data);
	}

	public static void Read(Action<bool, string> callBack)
	{
		if (s_snapshot == null || !File.Exists(FilePath))
			callBack(false, "No saved game was found in the cloud.");
		else
			callBack(true, File.ReadAllText(FilePath));
	}
}
