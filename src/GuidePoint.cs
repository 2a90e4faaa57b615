/*
 * Holds one guide point's movement speed, 1 by default.
 */
using UnityEngine;

public class GuidePoint : MonoBehaviour {

	public float moveSpeed = 1.0f; 
}
