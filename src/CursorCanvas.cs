/*
 * On Start, creates CanvasPrefab as a child of CanvasTarget and keeps the instance.
 */
using UnityEngine;

public class CursorCanvas : MonoBehaviour
{
	public GameObject CanvasTarget;
	public GameObject CanvasPrefab;
	private GameObject _canvasObject;

	void Start()
	{
		_canvasObject = Instantiate(CanvasPrefab, CanvasTarget.transform);
	}
}
