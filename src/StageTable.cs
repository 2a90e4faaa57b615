using System.Collections.Generic;

public static class StageTable
{
	/// <summary>
	/// Bands of stages in table order.
	/// </summary>
	public static List<StageData> stageList = new List<StageData>();

	public static void LoadTable()
	{
		stageList.Clear();
		foreach (JSONObject row in JSONObject.LoadTable("Stage")) {
			StageData data = new StageData();
			data.SetData(row);
			stageList.Add(data);
		}
	}

	/// <summary>
	/// The band holding stageLv, or the last band past the end.
	/// </summary>
	public static StageData GetStageData(int stageLv)
	{
		for (int i = 0; i < stageList.Count; i++) {
			if (stageList[i].startStage <= stageLv && stageLv <= stageList[i].endStage)
				return stageList[i];
		}
		return stageList.Count > 0 ? stageList[stageList.Count - 1] : null;
	}
}
