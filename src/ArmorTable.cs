using System.Collections.Generic;

public static class ArmorTable
{
	public static Dictionary<int, ArmorData> armorList = new Dictionary<int, ArmorData>();
	public static void LoadTable() { }
}
