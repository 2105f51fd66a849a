/*
 * A marker placed over a dwelling that is shown only while the dwelling's WillSpawnIn(1) check is
 * true, rechecked whenever the spawn timer changes.
 */
using LogicEngine;
using VALSAFEN;
using UnityEngine;

public class MapSpawnIndicator : MonoBehaviour
{
    public UIImageView RealmIcon;
    CreatureRealm _realm;
    int _val;
    bool _canSpawn;
    Dwelling _dwelling;

    public void Init(Dwelling dwelling)
    {
        _dwelling = dwelling;
        dwelling.OnSpawnTimerChanged += OnSpawnTimerChanged;
        // The dwelling's q and r are copied into a LogicEngine.HexCoord to find its world
        // position.
        var coord = new LogicEngine.HexCoord(dwelling.Coord.q, dwelling.Coord.r);
        var pos = GM.MapManager.HexMapView.GetWorldPosition(coord);
        transform.localPosition = pos;
        Check();
    }

    void Check()
    {
        this.SetVisible(_dwelling.WillSpawnIn(1));
    }

    private void OnSpawnTimerChanged(Dwelling sender, int oldvalue, int newvalue)
    {
        Check();
    }
}
