/*
 * Draws a curved Vectrosity 3D line between StartPos and EndPos. Awake creates the line from a
 * two-point placeholder so that _vectorLine exists. Every later position setter rebuilds a
 * four-point path with GetPath and redraws it through DrawSpline.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vectrosity;

public class SplineLine : MonoBehaviour
{
    public Camera Camera;

    public Material Material;
    public Texture Texture;
    public float TextureScale;

    public Color Color;
    public float Width;

    public string LayerName = "Splines";

    public Vector3 StartPos;
    public Vector3 EndPos;

    public int SmoothStep = 10;

    internal VectorLine _vectorLine;

    #region Mono Methods

    private void Awake()
    {
        List<Vector3> points = new List<Vector3>();
        points.Add(Vector3.zero);
        points.Add(Vector3.one);

        // A camera is needed before CreateLine, both for SetCamera3D and for the width
        // calculation.
        if(Camera == null) Camera = Lines_Camera.Camera;

        CreateLine(points);
    }

    private void OnDestroy()
    {
        VectorLine.Destroy(ref _vectorLine);
    }

    #endregion
    #region Other Methods

    public void Show()
    {
        if (_vectorLine != null)
            _vectorLine.active = true;
    }

    public void Hide()
    {
        if(_vectorLine != null)
            _vectorLine.active = false;
    }

    public void CreateLine(List<Vector3> path)
    {
        // Allocates SmoothStep points per path point, e.g. 2 × 10 = 20 in Awake; this array is
        // only handed to the line when it is first created.
        var points = new Vector3[path.Count * SmoothStep];

        if (_vectorLine == null)
        {
            VectorLine.SetCamera3D(Camera);

            _vectorLine = VectorLine.SetLine3D(Color, points);

            if (Material != null)
            {
                _vectorLine.material = Material;
                _vectorLine.texture = Texture;
                _vectorLine.textureScale = TextureScale;
            }
        }

        _vectorLine.points3 = points.ToList();
        // Width is scaled against camera zoom: Width 2 with orthographic size 5 gives 40.
        _vectorLine.lineWidth = Width * 100 / Camera.orthographicSize;
        _vectorLine.layer = LayerMask.NameToLayer(LayerName);
        _vectorLine.joins = Joins.Weld;
        
        _vectorLine.MakeSpline(path.ToArray());
    }

    public void SetPositions(Vector3 startPos, Vector3 endPos)
    {
        StartPos = startPos;
        EndPos = endPos;
        DrawSpline();
    }

    public virtual void DrawSpline()
    {
        _vectorLine.MakeSpline(GetPath().ToArray());
        
        _vectorLine.Draw3D();
    }

    public virtual List<Vector3> GetPath()
    {
        List<Vector3> path = new List<Vector3>()
        {
            StartPos
        };
        
        // cp1 is a quarter of the way toward EndPos, but its x moves only a tenth. From (0,0,0) to
        // (10,20,0) the path is (0,0), (1,5), (9,15), (10,20).
        var spreadDistance = (StartPos - EndPos) / 4;
        Vector3 cp1 = StartPos - spreadDistance;
        cp1.x = StartPos.x - (StartPos.x - EndPos.x) / 10;
        path.Add(cp1);

        spreadDistance = (EndPos - StartPos) / 4;
        Vector3 cp2 = EndPos - spreadDistance;
        cp2.x = EndPos.x - (EndPos.x - StartPos.x) / 10;
        path.Add(cp2);
            
        path.Add(EndPos);
        
        return path;
    }

    public virtual void SetStartPos(Vector3 pos)
    {
        StartPos = pos;
        DrawSpline();
    }

    public virtual void SetEndPos(Vector3 pos)
    {
        EndPos = pos;
        DrawSpline();
    }
    
    #endregion
}
