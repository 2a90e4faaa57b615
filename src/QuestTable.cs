using System.Collections.Generic;

public static class QuestTable
{
	public static List<QuestData> questList = new List<QuestData>();
	public static void LoadTable() { }
}
