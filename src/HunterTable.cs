using System.Collections.Generic;

public static class HunterTable
{
	/// <summary>
	/// In table order: row 0 is Hunter, row 1 is Jeff.
	/// </summary>
	public static List<HunterData> hunterList = new List<HunterData>();

	public static void LoadTable()
	{
		hunterList.Clear();
		foreach (JSONObject row in JSONObject.LoadTable("Hunter")) {
			HunterData data = new HunterData(row);
			hunterList.Add(data);
		}
	}
}
