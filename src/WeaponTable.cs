using System.Collections.Generic;

public static class WeaponTable
{
	public static List<string> modelList = new List<string>();
	public static Dictionary<int, WeaponData> weaponList = new Dictionary<int, WeaponData>();
	public static void LoadTable() { }
}
