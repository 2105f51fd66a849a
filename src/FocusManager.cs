/*
 * Keeps track of two kinds of focus markers. The first kind is UIFocusObject components, which
 * register through Add and Remove and are shown or hidden together by ID. The second kind is hex
 * selection markers, created from a prefab and stored one per HexCoord. Every ID lookup first
 * drops destroyed entries and then keeps only objects whose parent is active in the hierarchy.
 */
#region

using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sirenix.Utilities;
using VALSAFEN;
using UnityEngine;
using LogicEngine;

#endregion

public class FocusManager
{
    HashSet<UIFocusObject> _focusObjects = new HashSet<UIFocusObject>();

    Dictionary<HexCoord, GameObject> _coordsDict = new Dictionary<HexCoord, GameObject>();

    public FocusManager()
    {
        Init();
    }

    void Init()
    {
    }

    public void Add(UIFocusObject o)
    {
        _focusObjects.Add(o);
    }

    public void Remove(UIFocusObject o)
    {
        _focusObjects.Remove(o);
    }

    public List<UIFocusObject> Show(string id)
    {
        var ret = GetAllFocusObjects(id);

        ret?.ForEach(o => { o.Show(); });

        return ret;
    }

    public void Hide(string id)
    {
        GetAllFocusObjects(id)?.ForEach(o => { o.Hide(); });
    }

    public void HideAll()
    {
        _focusObjects?.ForEach(o => { o.Hide(); });
    }

    public List<UIFocusObject> GetAllFocusObjects(string id)
    {
        // A destroyed Unity object compares equal to null, so this removes registrations whose
        // objects no longer exist.
        _focusObjects.RemoveWhere(o => o == null);

        // Objects whose parent is inactive are left out, so Show, Hide and GetFirst never touch
        // them.
        return _focusObjects.ToList().FindAll(o => o.ID == id && o.gameObject.transform.parent.gameObject.activeInHierarchy);
    }

    UIFocusObject GetFocusObject(string id)
    {
        _focusObjects.RemoveWhere(o => o == null);

        return _focusObjects.ToList().Find(o => o.ID == id);
    }

    public void HideAllCoords()
    {
        _coordsDict.Keys.ToList().ForEach(HideCoord);
    }

    public void HideCoords(List<HexCoord> coords)
    {
        coords.ForEach(HideCoord);
    }

    public void HideCoord(HexCoord coord)
    {
        if (!_coordsDict.ContainsKey(coord))
        {
            return;
        }

        PrefabManager.Return(_coordsDict[coord]);

        _coordsDict.Remove(coord);
    }

    public void ShowCoords(List<HexCoord> coords)
    {
        coords.ForEach(ShowCoord);
    }

    /// <summary>
    /// Each coord appears 0.2 seconds after the one before it and disappears 5 seconds after it
    /// appeared. For three coords, markers show at 0, 0.2 and 0.4 seconds and hide at about 5, 5.2
    /// and 5.4 seconds.
    /// </summary>
    public void ShowPath(List<HexCoord> path)
    {
        var duration = 5f;
        var delay = 0.2f;

        Sequence seq = DOTween.Sequence();

        for (var i = 0; i < path.Count; i++)
        {
            var coord = path[i];

            seq.AppendCallback(() => { ShowCoord(coord, duration); });
            seq.AppendInterval(delay);
        }
    }

    public void ShowCoord(HexCoord coord, float duration)
    {
        // If the coord already has a marker, no new one is made, but the delayed hide still
        // removes the existing marker when the duration ends.
        ShowCoord(coord);

        DOVirtual.DelayedCall(duration, () => { HideCoord(coord); });
    }

    public void ShowCoord(HexCoord coord)
    {
        if (_coordsDict.ContainsKey(coord))
        {
            return;
        }

        var go = PrefabManager.Create("Map_Hex_Selection");

        Vector2 worldPos = GM.MapManager.HexMapView.GetWorldPosition(coord);
        go.transform.position = worldPos;

        _coordsDict.Add(coord, go);
    }

    /// <summary>
    /// A HashSet does not keep insertion order, so when several objects match, which one comes
    /// first is not fixed.
    /// </summary>
    public UIFocusObject GetFirst(string id)
    {
        List<UIFocusObject> list = GetAllFocusObjects(id);
        return list.IsNullOrEmpty() ? null : list[0];
    }
}
