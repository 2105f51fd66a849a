/*
 * Draws a planned route on the map. SetPath and SetPathNextTurn turn hex coords into world
 * positions for their spline views and lay pooled point markers on each coord. The single instance
 * is reachable through a static field set in Awake.
 */
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN;
using Sirenix.Utilities;
using UnityEngine;

public class MapPathController : MonoBehaviour
{
    public static MapPathController instance;
    
    public MapPathView PathThisTurn;
    public MapPathView PathNextTurn;
    
    public GameObject PathPointPrefab;

    /// <summary>
    /// These are pooled objects; they go back to PoolController rather than being destroyed.
    /// </summary>
    List<GameObject> PathPoints = new List<GameObject>();

    public Color Color { get; set; }

    private void Awake()
    {
        instance = this;
    }

    public void Show()
    {
        PathThisTurn?.Show();
        PathNextTurn?.Show();
    }

    public void Hide()
    {
        PathThisTurn?.Hide();
        PathNextTurn?.Hide();
        ClearPathPoints();
    }

    void CreatePathPoints(List<HexCoord> path)
    {
        // Clearing first means only the last path set has markers, whether it came from SetPath or
        // from SetPathNextTurn.
        ClearPathPoints();
        foreach (var coord in path)
        {
            CreatePathPoint(coord);
        }
    }
    
    void CreatePathPoint(HexCoord coord)
    {
        var point = PoolController.GetObject(PathPointPrefab);
        point.transform.position = GM.MapManager.HexMapView.GetWorldPosition(coord);
        // MapPathPoint is optional on the prefab; without it, the point is placed but gets no
        // coord.
        point.GetComponent<MapPathPoint>()?.SetCoord(coord);
        PathPoints.Add(point);
    }

    void ClearPathPoints()
    {
        foreach (var point in PathPoints)
        {
            PoolController.ReturnObject(point);
        }
        PathPoints.Clear();
    }
    
    public void SetPath(List<HexCoord> path)
    {
        var worldPositions = new List<Vector3>();
        foreach (var hex in path)
        {
            worldPositions.Add(GM.MapManager.HexMapView.GetWorldPosition(hex));
        }
        // With fewer than two positions, the view hides its line instead of drawing one.
        PathThisTurn?.SetVectorSpline(worldPositions, Color);
        CreatePathPoints(path);
    }

    public void SetPathNextTurn(List<HexCoord> path)
    {
        var worldPositions = new List<Vector3>();
        foreach (var hex in path)
        {
            worldPositions.Add(GM.MapManager.HexMapView.GetWorldPosition(hex));
        }
        PathNextTurn?.SetVectorSpline(worldPositions, Color);
        CreatePathPoints(path);
    }
}
