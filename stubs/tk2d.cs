// Stand-in for 2D Toolkit's camera: tk2dCamera sits on a GameObject with a Camera; its settings' rect is
// that camera's viewport rect, and ScreenCamera is that camera.
using UnityEngine;

public class tk2dCameraSettings
{
	readonly Camera m_camera;

	public tk2dCameraSettings(Camera camera) { m_camera = camera; }

	public Rect rect
	{
		get { return m_camera.rect; }
		set { m_camera.rect = value; }
	}
}

public class tk2dCamera : MonoBehaviour
{
	public tk2dCameraSettings CameraSettings { get { return new tk2dCameraSettings(ScreenCamera); } }
	public Camera ScreenCamera { get { return GetComponent<Camera>(); } }
}
