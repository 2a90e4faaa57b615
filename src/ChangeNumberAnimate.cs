using UnityEngine;

public class ChangeNumberAnimate : MonoBehaviour
{
	public void SetText(long value, bool animate) { }
	public void SetValue(long value) { }
}
