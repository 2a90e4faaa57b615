/*
 * Rebuilds the weapons keyed by weapon id, along with the list of distinct models. When an id
 * repeats, the last row is kept, but the earlier row's model has already entered the model list.
 */
using System.Collections.Generic;

public static class WeaponTable
{
	/// <summary>
	/// The distinct weapon models in table order.
	/// </summary>
	public static List<string> modelList = new List<string>();
	public static Dictionary<int, WeaponData> weaponList = new Dictionary<int, WeaponData>();

	public static void LoadTable()
	{
		modelList.Clear();
		weaponList.Clear();
		foreach (JSONObject row in JSONObject.LoadTable("Weapon")) {
			WeaponData data = new WeaponData(row);
			weaponList[data.weaponID] = data;
			if (!modelList.Contains(data.model))
				modelList.Add(data.model);
		}
	}
}
