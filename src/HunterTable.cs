using System.Collections.Generic;

public static class HunterTable
{
	public static List<HunterData> hunterList = new List<HunterData>();
	public static void LoadTable() { }
}
