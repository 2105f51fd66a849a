/*
 * Places two corner markers at the world positions of a hex map's minimum and maximum coords. The
 * markers are updated each time the event manager reports newly loaded map data. The map is stored
 * so UpdateFrame can be called again later, and a null map leaves the corners where they were.
 * Awake makes this instance available through a static field.
 */
using LogicEngine;
using VALSAFEN;
using UnityEngine;

public class MapBorderFrame : MonoBehaviour
{
    public static MapBorderFrame instance;

    public GameObject TopLeftCorner;
    public GameObject BottomRightCorner;

    HexMap Map;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        GM.EventManager.OnMapDataLoaded += OnMapDataLoaded;
    }

    void OnDestroy()
    {
        GM.EventManager.OnMapDataLoaded -= OnMapDataLoaded;
    }

    void OnMapDataLoaded(HexMap map)
    {
        Map = map;

        if (Map == null)
        {
            return;
        }

        UpdateFrame();
    }

    public void UpdateFrame()
    {
        if (Map == null)
        {
            return;
        }

        Vector2Int dimensions = Map.GetDimensions();
        dimensions.y += 1;

        HexCoord min = Map.MinCoord();
        HexCoord max = Map.MaxCoord();

        min.GetXYFromCoord();
        max.GetXYFromCoord();

        // Because the offset is zero, the corners sit exactly on the world positions of the two
        // hexes.
        Vector2 offset = new Vector2(0, 0);

        TopLeftCorner.transform.position = GM.MapManager.HexMapView.GetWorldPosition(min) - offset;
        BottomRightCorner.transform.position = GM.MapManager.HexMapView.GetWorldPosition(max) + offset;
    }
}
