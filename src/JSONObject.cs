using System.Collections.Generic;

public class JSONObject
{
	public JSONObject(Dictionary<string, object> dic) { }
	public JSONObject(string str) { }
	public JSONObject Get(string key) { return null; }
	public int GetInt(string key) { return 0; }
	public float GetFloat(string key) { return 0f; }
	public string GetString(string key) { return null; }
}
