/*
 * Copies projection, aspect and clip-plane settings from ReferenceCamera to this object's camera
 * every frame, so both render alike. The camera is looked up once, in Awake.
 */
using UnityEngine;

public class CameraSync : MonoBehaviour
{
	public Camera ReferenceCamera;
	private Camera _camera;

	private void Awake()
	{
		_camera = GetComponent<Camera>();
	}

	private void Update()
	{
		_camera.orthographic = ReferenceCamera.orthographic;
		_camera.orthographicSize = ReferenceCamera.orthographicSize;
		_camera.fieldOfView = ReferenceCamera.fieldOfView;
		_camera.farClipPlane = ReferenceCamera.farClipPlane;
		_camera.nearClipPlane = ReferenceCamera.nearClipPlane;
		_camera.aspect = ReferenceCamera.aspect;
	}
}
