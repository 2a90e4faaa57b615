using UnityEngine;

public class CloudObject : MonoBehaviour
{
	public float baseSpeed;
	public void StartMove(float distance, float speed) { }
}
