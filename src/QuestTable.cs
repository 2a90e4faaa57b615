/*
 * Rebuilds the quest list from the Quest table with one entry per row, duplicate rows included.
 */
using System.Collections.Generic;

public static class QuestTable
{
	/// <summary>
	/// In table order.
	/// </summary>
	public static List<QuestData> questList = new List<QuestData>();

	public static void LoadTable()
	{
		questList.Clear();
		foreach (JSONObject row in JSONObject.LoadTable("Quest")) {
			QuestData data = new QuestData(row);
			questList.Add(data);
		}
	}
}
