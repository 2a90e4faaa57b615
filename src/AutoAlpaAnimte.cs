using UnityEngine;

public class AutoAlpaAnimte : MonoBehaviour
{
	public void Play() { }
}
