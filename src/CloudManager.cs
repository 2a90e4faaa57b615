using System;
using SA.Common.Pattern;

/// <summary>
/// The cloud backup of the records: one saved snapshot, written and read through the cloud save service.
/// </summary>
public class CloudManager : Singleton<CloudManager>
{
	public void init()
	{
		CloudSave.Open("backup");
	}

	public void SaveData(string data, Action<bool, string> callBack)
	{
		CloudSave.Write(data, callBack);
	}

	public void LoadData(Action<bool, string> callBack)
	{
		CloudSave.Read(callBack);
	}
}
