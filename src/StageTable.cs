public static class StageTable
{
	public static void LoadTable() { }
}
