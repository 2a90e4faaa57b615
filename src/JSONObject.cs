/*
 * Wraps one LitJson value and reads typed fields from it, returning defaults instead of throwing:
 * a missing key, or data that is not an object, gives null for objects and strings and 0 for
 * numbers. LoadTable parses a Resources text asset holding a JSON array into one wrapper per
 * element, and the table classes build their rows from these. The int and float getters both go
 * through GetDouble, so they accept JSON ints, longs, doubles or numeric strings.
 */
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

/// <summary>
/// One JSON value (a table row or the cloud bundle) kept as LitJson data.
/// </summary>
public class JSONObject
{
	private JsonData mData;

	public JSONObject(string json)
	{
		mData = JsonMapper.ToObject(json);
	}

	/// <summary>
	/// Values are strings or numbers.
	/// </summary>
	public JSONObject(Dictionary<string, object> dic)
	{
		mData = new JsonData();
		mData.SetJsonType(JsonType.Object);
		foreach (KeyValuePair<string, object> item in dic) {
			object value = item.Value;
			// Other numeric types are converted to double before storing, so a float 1.5f is kept
			// as the double 1.5.
			if (value is string || value is int || value is long || value is double || value is bool || value == null)
				mData[item.Key] = new JsonData(value);
			else
				mData[item.Key] = new JsonData(System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
		}
	}

	public JSONObject(JsonData data)
	{
		mData = data;
	}

	/// <summary>
	/// The rows of the table Resources/Table/&lt;name&gt;, a JSON array.
	/// </summary>
	public static List<JSONObject> LoadTable(string name)
	{
		List<JSONObject> rows = new List<JSONObject>();
		TextAsset textAsset = Resources.Load("Table/" + name, typeof(TextAsset)) as TextAsset;
		// A missing asset is logged and gives an empty list, so a table loader ends with an empty
		// table rather than an exception.
		if (textAsset == null) {
			Debug.LogError("Table/" + name + " not found");
			return rows;
		}
		JsonData data = JsonMapper.ToObject(textAsset.text);
		for (int i = 0; i < data.Count; i++)
			rows.Add(new JSONObject(data[i]));
		return rows;
	}

	private JsonData Value(string key)
	{
		if (mData == null || !mData.IsObject || !mData.ContainsKey(key))
			return null;
		return mData[key];
	}

	public JSONObject Get(string key)
	{
		JsonData value = Value(key);
		return value == null ? null : new JSONObject(value);
	}

	public int GetInt(string key)
	{
		// The cast truncates toward zero: a stored 2.9 or "2.9" reads as 2, and -2.9 reads as -2.
		return (int)GetDouble(key);
	}

	public float GetFloat(string key)
	{
		return (float)GetDouble(key);
	}

	private double GetDouble(string key)
	{
		JsonData value = Value(key);
		if (value == null)
			return 0;
		if (value.IsInt)
			return (int)value;
		if (value.IsLong)
			return (long)value;
		if (value.IsDouble)
			return (double)value;
		double result;
		// Parsing uses the invariant culture, so "1.5" reads as 1.5 on any device locale; text
		// that does not parse reads as 0.
		if (value.IsString && double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
			return result;
		return 0;
	}

	public string GetString(string key)
	{
		JsonData value = Value(key);
		// A number stored under the key is not turned into text; it gives null.
		if (value == null || !value.IsString)
			return null;
		return (string)value;
	}

	public override string ToString()
	{
		return mData == null ? "null" : mData.ToJson();
	}
}
