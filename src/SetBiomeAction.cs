/*
 * Undoable map edit that changes the biome of one hex. Do records the current biome's ID before
 * setting the new one, so Undo can set it back. Each change rebuilds terrain for the hex and its
 * neighbors and refreshes its hex circle.
 */
using LogicEngine;

using Sirenix.Utilities;

using VALSAFEN;

using System;

[Serializable]
public class SetBiomeAction : MapAction
{
    public HexCoord Coord;
    public long BiomeID;
    private long PrevBiomeID;

    public SetBiomeAction(HexCoord coord, clBiomeType biomeType)
    {
        Coord = coord;
        BiomeID = biomeType.ID;
    }

    public override void Do()
    {
        PrevBiomeID = Map.GetCoordData(Coord).BiomeType.ID;
        SetBiome(BiomeID);
    }

    public override void Undo()
    {
        SetBiome(PrevBiomeID);
    }

    private void SetBiome(long biomeID)
    {
        // Resolves the biome from the stored ID each time.
        var biomeType = GameData.Biomes.Find(type => type.ID == biomeID);

        Map.SetBiome(Coord, biomeType);

        GM.MapManager.HexMapView.CreateTerrainObject(Coord);
        Coord.Neighbors().ForEach(GM.MapManager.HexMapView.CreateTerrainObject);
        GM.MapManager.HexMapView.UpdateHexCircleObject(Coord);
    }
}
