/*
 * Map edit that places the danger of one area type on a hex. It removes any danger of that area's
 * danger type from the hex, adds the area again, and then creates the hex circle only when the hex
 * has no location, removing it otherwise. Do and Undo run the same three steps with the stored
 * AreaID.
 */
using LogicEngine;

using VALSAFEN;

using System;

[Serializable]
public class SetDangerAction : MapAction
{
    public HexCoord Coord;
    public long AreaID;

    /// <summary>
    /// Parameterless constructor for serialization or subclasses.
    /// </summary>
    protected SetDangerAction() { }

    public SetDangerAction(HexCoord coord, AreaType areaType)
    {
        Coord = coord;
        AreaID = areaType.ID;
    }

    public override void Do()
    {
        RemoveDanger(Coord);
        AddDanger(Coord, AreaID);
        UpdateHexVisuals();
    }

    public override void Undo()
    {
        RemoveDanger(Coord);
        AddDanger(Coord, AreaID);
        UpdateHexVisuals();
    }

    public void UpdateHexVisuals()
    {
        if (Map.GetCoordData(Coord)?.Location != null)
            GM.MapManager.HexMapView.RemoveHexCircleObject(Coord);
        else
            GM.MapManager.HexMapView.CreateHexCircleObject(Coord);
    }

    public void RemoveDanger(HexCoord coord)
    {
        // The area is found through the stored AreaID rather than an argument, so removal always
        // targets this action's danger type.
        var areaType = GM.AssetManager.GetAsset(AreaID) as AreaType;
        var dangerType = areaType.DangerType;

        Danger danger = Map.GetCoordData(coord)?.Dangers.Find(d => d.Type == dangerType);

        if (danger == null)
            return;

        MapLogic.RemoveDanger(danger, coord);
    }

    public void AddDanger(HexCoord coord, long dangerID)
    {
        var areaType = GM.AssetManager.GetAsset(dangerID) as AreaType;

        // An ID that is not an AreaType adds nothing.
        if (areaType != null)
        {
            MapLogic.AddDangerToCoord(areaType, coord);
        }
    }
}
