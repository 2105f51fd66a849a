/*
 * Holds colors keyed by game-data ID and fills them from the game's seasons, biomes or rarity
 * levels according to SetType. Each Create method merges rather than rebuilds: an entry matching
 * by ID or name is updated in place so its chosen color survives, new game data gets a new entry,
 * and nothing is removed. GetColor falls back to the placeholder when no entry has the ID.
 */
using LogicEngine;
using VALSAFEN.Portraits;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ColorsDataSet", menuName = "+++/Sets/Colors")]
public class ColorsDataSet : VALSAFEN.DataSet
{
    public ColorData Placeholder;
    public List<ColorData> Colors = new List<ColorData>();

    public override void CreateType()
    {
        // Set types other than these three leave the list unchanged.
        switch (SetType)
        {
            case VALSAFEN.EDataSetType.RARITY_LEVELS:
                CreateRarityLevels();
                break;
            case VALSAFEN.EDataSetType.MAP_BIOMES:
                CreateBiomes();
                break;

            case VALSAFEN.EDataSetType.SEASONS:
                CreateSeasons();
                break;
        }
    }

    private void CreateSeasons()
    {
        foreach (LogicEngine.Season data in LogicEngine.GameData.Seasons)
        {
            // Matching by name as well as ID lets an entry keep its color after the game data's ID
            // changes: an entry with ID 5 and a matching name, whose data now has ID 9, is
            // rewritten to ID 9.
            ColorData color = Colors.Find(d => { return d.ID == data.ID || d.Name == data.Name; });

            if (color != null)
            {
                color.Name = data.Name;
                color.ID = data.ID;
            }
            else
            {
                ColorData colorData = new ColorData() { ID = data.ID, Name = data.Name };
                Colors.Add(colorData);
            }
        }
    }

    private void CreateBiomes()
    {
        VALSAFEN.GM.GameManager.Init();

        foreach (LogicEngine.clBiomeType data in LogicEngine.GameData.Biomes)
        {
            ColorData color = Colors.Find(d => { return d.ID == data.ID || d.Name == data.Name; });

            if (color != null)
            {
                color.Name = data.Name;
                color.ID = data.ID;
            }
            else
            {
                ColorData colorData = new ColorData() { ID = data.ID, Name = data.Name };
                Colors.Add(colorData);
            }
        }
    }

    private void CreateRarityLevels()
    {
        VALSAFEN.GM.GameManager.Init();

        foreach (LogicEngine.clRarity data in Dictionary.Rarity)
        {
            // Rarities have no name tag (Dictionary.InitValues sets 0), so an empty name matches none.
            ColorData color = Colors.Find(d => { return d.ID == data.ID || (!string.IsNullOrEmpty(data.Name) && d.Name == data.Name); });

            if (color != null)
            {
                color.Name = data.Name;
                color.ID = data.ID;
            }
            else
            {
                ColorData colorData = new ColorData() { ID = data.ID, Name = data.Name };
                Colors.Add(colorData);
            }
        }
    }


    public Color GetColor(long id)
    {
        // Only the first entry with the ID is used.
        ColorData data = Colors.Find(data => data.ID == id);
        if (data != null)
        {
            return data.Color;
        }

        // Placeholder must be assigned, since it is the fallback for every unknown ID.
        return Placeholder.Color;
    }
}
