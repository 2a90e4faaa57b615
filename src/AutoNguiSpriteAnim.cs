using UnityEngine;

public class AutoNguiSpriteAnim : MonoBehaviour
{
	public int currentIndex { get; set; }
	public void Stop() { }
}
