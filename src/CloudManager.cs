using System;
using SA.Common.Pattern;

public class CloudManager : Singleton<CloudManager>
{
	public void init() { }
	public void SaveData(string data, Action<bool, string> callBack) { }
	public void LoadData(Action<bool, string> callBack) { }
}
