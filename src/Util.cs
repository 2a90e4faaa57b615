using System;
using System.Text;
using UnityEngine;

public static class Util
{
	/// <summary>
	/// Both ends included: Rand(1, 6) gives 1..6.
	/// </summary>
	public static int Rand(int min, int max)
	{
		return UnityEngine.Random.Range(min, max + 1);
	}

	public static float RandFloat(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	/// Parses an enum value by its name.
	/// </summary>
	public static T Parse<T>(string value)
	{
		return (T)Enum.Parse(typeof(T), value);
	}

	public static void LoadTexture(string path, string name)
	{
		ResourcesManager.LoadAsset<Texture>(path);
	}

	public static string GetUTF16Encoding(string value)
	{
		if (value == null)
			return null;
		return Encoding.Unicode.GetString(Encoding.Unicode.GetBytes(value));
	}
}
