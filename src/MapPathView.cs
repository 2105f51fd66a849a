/*
 * Draws one path as a smoothed Vectrosity 3D spline in the map overlay sorting layer. The
 * VectorLine is created on first use with the configured material and sorting, then reused and
 * redrawn on each SetVectorSpline call.
 */
using System.Collections.Generic;
using System.Linq;
using VALSAFEN;
using Vectrosity;
using UnityEngine;

public class MapPathView : MonoBehaviour
{
    public string SortingLayerName = "MapOverlay";
    public int SortingOrder = 500;
    public float TextureScale = 1;
    public Color Color = Color.black;
    public Material Material;
    public Texture Texture;
    public float Width = 20;
    public int SmoothStep = 10;
    Camera _linesCamera => GM.MapManager.LinesCamera;
    VectorLine _vectorLine;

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
    
    public void SetVectorSpline(List<UnityEngine.Vector3> path, Color color)
    {
        // A spline needs at least two points; shorter paths just hide any existing line.
        if (path.Count < 2)
        {
            Hide();
            return;
        }
        
        // Allocates SmoothStep points per input position: a 5-hex path with SmoothStep 10 gives 50
        // points for MakeSpline to fill.
        UnityEngine.Vector3[] points = new UnityEngine.Vector3[path.Count*SmoothStep];
        
        if (_vectorLine == null)
        {
            VectorLine.SetCamera3D(_linesCamera);
            _vectorLine = VectorLine.SetLine3D(Color, points);
            if (Material != null)
            {
                _vectorLine.material = Material;
                _vectorLine.texture = Texture;
                _vectorLine.textureScale = TextureScale;
            }
            var lsc = _vectorLine.rectTransform.gameObject.AddComponent<SortingLayerController>();
            lsc.SortingLayerName = SortingLayerName;
            lsc.sortingOrder = SortingOrder;
            lsc.Apply();
        }

        _vectorLine.points3 = points.ToList();
        Show();
        // Width is scaled by the lines camera's zoom: Width 20 at orthographic size 50 gives 40.
        _vectorLine.lineWidth = Width*100/_linesCamera.orthographicSize;
        _vectorLine.layer = LayerMask.NameToLayer("MapOutline");
        _vectorLine.joins = Vectrosity.Joins.Weld;
        _vectorLine.MakeSpline(path.ToArray());
        // Auto drawing is stopped and the line is drawn once, so it changes only on the next
        // SetVectorSpline.
        _vectorLine.StopDrawing3DAuto();
        _vectorLine.Draw3D();
    } 
}
