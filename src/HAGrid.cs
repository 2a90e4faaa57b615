using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main UI's list: one row (prefab UI/GridItem) per item.
/// </summary>
public class HAGrid : MonoBehaviour
{
	public Transform content;

	List<HAGridItem> mItems = new List<HAGridItem>();

	public List<HAGridItem> items { get { return mItems; } }
	public int scrollIndex { get; private set; }

	/// <summary>Makes the rows anew and scrolls to row index.</summary>
	public void UpdateList(List<HADataBase> list, int index)
	{
		foreach (HAGridItem item in mItems)
			Destroy(item.gameObject);
		mItems.Clear();
		GameObject prefab = ResourcesManager.LoadAsset<GameObject>("UI/GridItem");
		for (int i = 0; i < list.Count; i++)
		{
			GameObject obj = Instantiate(prefab);
			obj.transform.parent = content;
			obj.transform.localPosition = new Vector3(0f, -100f * i, 0f);
			obj.transform.localScale = Vector3.one;
			HAGridItem item = obj.GetComponent<HAGridItem>();
			item.SetData(list[i]);
			mItems.Add(item);
		}
		scrollIndex = Mathf.Clamp(index, 0, Mathf.Max(list.Count - 1, 0));
	}

	/// <summary>Refreshes the rows in place, keeping the scroll position.</summary>
	public void UpdateData(List<HADataBase> list)
	{
		if (list.Count != mItems.Count)
		{
			UpdateList(list, scrollIndex);
			return;
		}
		for (int i = 0; i < list.Count; i++)
			mItems[i].SetData(list[i]);
	}
}
