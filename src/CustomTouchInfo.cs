using UnityEngine;

public class CustomTouchInfo
{
	public int fingerId;
	public bool visited;
	public TouchPhase phase;
	public Vector2 endPos;
	public void Reset() { }
	public void Set(Touch touch) { }
	public void DebugSet(TouchPhase phase, Vector2 position) { }
}
