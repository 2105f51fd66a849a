/*
 * Letterboxes or pillarboxes the attached camera so its viewport keeps targetAspect. UpdateCrop
 * needs the camera cached in Start, so it must be called after Start.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraCrop : MonoBehaviour
{
	public Vector2 targetAspect = new Vector2(16, 9);
	private Camera _camera;

	void Start()
	{
		_camera = GetComponent<Camera>();
	}
	public void UpdateCrop()
	{
		float screenAspect = (float) Screen.width / (float) Screen.height;
		float aspectThatFits = targetAspect.x / targetAspect.y;

		if(Mathf.Approximately(screenAspect, aspectThatFits))
		{
			_camera.rect = new Rect(0f, 0f, 1f, 1f);
		}
		else if(screenAspect > aspectThatFits)
		{
			// This branch handles a screen wider than the target. For a 21:9 screen (2.333) and a
			// 16:9 target (1.778), the width is 0.762, with 0.119 left empty on each side.
			float newWidth = aspectThatFits / screenAspect;
			float xRect = (1f - newWidth) / 2f;
			_camera.rect = new Rect(xRect, 0f, newWidth, 1f);
		}
		else
		{
			float newHeight = screenAspect / aspectThatFits;
			float yRect = (1f - newHeight) / 2f;
			_camera.rect = new Rect(0f, yRect, 1f, newHeight);
		}
	}
}
