/*
 * Undoable map edit that places a location or a resource deposit on one hex. The stored ID can
 * name a location type or an item type, and an item ID becomes a Deposit of that resource. Do
 * records what was there before, then replaces it. Undo puts that recorded ID back in the same
 * way. After each change the hex circle is removed when a location is present and created
 * otherwise.
 */
using LogicEngine;

using VALSAFEN;

using System;

[Serializable]
public class SetLocationAction : MapAction
{
    public HexCoord Coord;
    public long LocationID;
    internal long PrevLocationID;

    public SetLocationAction(HexCoord coord, clLocationType locationType)
    {
        Coord = coord;
        // A null location type gives ID 0, which makes Do just clear the hex.
        LocationID = locationType?.ID ?? 0;
    }

    protected SetLocationAction() { }

    public SetLocationAction(HexCoord coord, clItemType itemType)
    {
        Coord = coord;
        LocationID = itemType.ID;
    }

    public override void Do()
    {
        var prevLocation = Map.GetCoordData(Coord)?.Location;
        // A deposit records its resource item's ID rather than the Deposit location type, so Undo
        // rebuilds a deposit of the same resource; an empty hex records 0.
        PrevLocationID = (prevLocation as Deposit)?.ResourceItem?.ID ?? prevLocation?.Type.ID ?? 0;
        RemoveLocation(Coord);
        AddLocation(Coord, LocationID);
        UpdateHexVisuals();
    }

    public override void Undo()
    {
        RemoveLocation(Coord);
        AddLocation(Coord, PrevLocationID);
        UpdateHexVisuals();
    }

    public void UpdateHexVisuals()
    {
        if (Map.GetCoordData(Coord)?.Location != null)
            GM.MapManager.HexMapView.RemoveHexCircleObject(Coord);
        else
            GM.MapManager.HexMapView.CreateHexCircleObject(Coord);
    }

    public void RemoveLocation(HexCoord coord)
    {
        var location = Map.GetCoordData(coord)?.Location;

        if (location == null)
            return;

        Map.RemoveLocation(location);
    }

    public void AddLocation(HexCoord coord, long locationID)
    {
        // ID 0 means no location, so the hex stays empty after RemoveLocation.
        if (locationID == 0)
            return;

        // The same ID is tried as both a location type and an item type; whichever cast succeeds
        // decides what is added.
        var locationType = GM.AssetManager.GetAsset(locationID) as clLocationType;
        var itemType = GM.AssetManager.GetAsset(locationID) as clItemType;

        if (locationType != null)
        {
            MapLogic.AddLocationToCoord(locationType, coord);
        }

        if (itemType != null)
        {
            Deposit deposit = new Deposit()
            {
                Coord = coord,
                ResourceItem = itemType,
                Type = GameData.LocationTypes_Obj.Deposit,
                Visibility = MapUtils.CoordData(coord).Visibility
            };
            deposit.UpdateDeposit(0);
            MapLogic.AddLocationToCoord(deposit, coord);
        }
    }
}
