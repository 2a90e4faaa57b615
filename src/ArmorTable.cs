/*
 * Rebuilds armorList from the "Armor" table, one ArmorData per row keyed by its armorID.
 */
using System.Collections.Generic;

public static class ArmorTable
{
	public static Dictionary<int, ArmorData> armorList = new Dictionary<int, ArmorData>();

	public static void LoadTable()
	{
		armorList.Clear();
		foreach (JSONObject row in JSONObject.LoadTable("Armor")) {
			ArmorData data = new ArmorData(row);
			// Indexer assignment lets a repeated ID overwrite the earlier row instead of throwing.
			armorList[data.armorID] = data;
		}
	}
}
