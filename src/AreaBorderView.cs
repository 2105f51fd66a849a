/*
 * Draws a smoothed border line on the map overlay with Vectrosity. SetPath lifts the 2D points
 * into 3D. On the first call it creates one VectorLine with the lines camera and a sorting
 * controller. Later calls reuse that line and refill its points, width and spline. Show and Hide
 * only toggle the line once it exists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vectrosity;

public class AreaBorderView : MonoBehaviour
{
	public string SortingLayerName = "MapOverlay";
	public int SortingOrder = 500;
	public Color Color = Color.black;
	public float Width = 20f;

	public int SmoothStep = 10;

	protected VectorLine _vectorLine;

	private Camera _linesCamera => VALSAFEN.GM.MapManager.LinesCamera;

	#region Show/Hide
	public void Show()
	{
		if (_vectorLine != null)
		{
			_vectorLine.active = true;
		}
	}

	public void Hide()
	{
		if (_vectorLine != null)
		{
			_vectorLine.active = false;
		}
	}
	#endregion

	#region PathSetting
	public void SetPath(List<Vector2> path, Color color)
	{
		SetVectorSpline(path, color);
	}

	public void SetPath(List<Vector2> path)
	{
		SetVectorSpline(path, Color);
	}

	private void SetVectorSpline(List<Vector2> path, Color color)
	{
		// Fewer than two points cannot form a spline, so the line is left as it was.
		if (path.Count < 2)
		{
			return;
		}

		var v3List = new List<Vector3>();

		foreach (var v in path)
		{
			v3List.Add(v);
		}

		// The buffer holds SmoothStep slots per input point for MakeSpline to fill. For example, 5
		// inputs with SmoothStep 10 give 50 points.
		var dummyLine = new Vector3[v3List.Count * SmoothStep];
		if (_vectorLine == null)
		{
			VectorLine.SetCamera3D(_linesCamera);

			_vectorLine = VectorLine.SetLine3D(color, dummyLine);
			var sc = _vectorLine.rectTransform.gameObject.AddComponent<SortingLayerController>();
			sc.SortingLayerName = SortingLayerName;
			sc.sortingOrder = SortingOrder;
			sc.Apply();
		}

		_vectorLine.points3 = dummyLine.ToList();
		// Width is divided by camera zoom: Width 20 at orthographicSize 10 gives a line width of
		// 200.
		_vectorLine.lineWidth = (Width * 100) / _linesCamera.orthographicSize;
		_vectorLine.layer = LayerMask.NameToLayer("MapOutline");
		_vectorLine.joins = Joins.Weld;
		_vectorLine.MakeSpline(v3List.ToArray());
		_vectorLine.StopDrawing3DAuto();
		_vectorLine.Draw3D();
	}
	#endregion
}
