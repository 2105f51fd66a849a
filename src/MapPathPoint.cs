/*
 * A marker placed at one path coord that remembers which coord it stands on.
 */
using LogicEngine;
using UnityEngine;

public class MapPathPoint : MonoBehaviour
{
    public GameObject TurnEndEventIcon;
    public GameObject CoordEnterEventIcon;
    
    private HexCoord _coord;
    
    public void SetCoord(HexCoord coord)
    {
        _coord = coord;
    }
}
