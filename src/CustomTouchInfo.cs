/*
 * Holds one touch's finger ID, phase and position: Set copies a Unity Touch, DebugSet fills finger
 * 0 by hand, and Reset restores fingerId -1 with phase Canceled.
 */
using UnityEngine;

/// <summary>
/// The one touch the AnimController follows.
/// </summary>
public class CustomTouchInfo
{
	public int fingerId = -1;
	public bool visited;
	public TouchPhase phase = TouchPhase.Canceled;
	public Vector2 endPos;

	public void Reset()
	{
		fingerId = -1;
		visited = false;
		phase = TouchPhase.Canceled;
		endPos = Vector2.zero;
	}

	public void Set(Touch touch)
	{
		fingerId = touch.fingerId;
		phase = touch.phase;
		endPos = touch.position;
		// visited records that Set or DebugSet ran since the last Reset.
		visited = true;
	}

	public void DebugSet(TouchPhase phase, Vector2 position)
	{
		fingerId = 0;
		visited = true;
		this.phase = phase;
		endPos = position;
	}
}
