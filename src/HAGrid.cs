using System.Collections.Generic;
using UnityEngine;

public class HAGrid : MonoBehaviour
{
	public void UpdateList(List<HADataBase> list, int index) { }
	public void UpdateData(List<HADataBase> list) { }
}
