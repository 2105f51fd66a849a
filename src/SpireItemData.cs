/*
 * Serializable description of a placeable item with an effect, area size and position type, plus
 * its sprite parts and elements.
 */
using VALSAFEN.Spire;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpireItemData
{
    public string ID;
    public ESpireItemEffect Effect;
    public Vector2Int AreaSize;
    public ESpireItemPosType PosType = ESpireItemPosType.FLOOR;

    public List<SpireItemPartData> Parts = new List<SpireItemPartData>();
    public List<SpireItemElementData> Elements = new List<SpireItemElementData>();

    public SpireItemData(string dataName)
    {
        ID = dataName;
    }

    public void AddPart(Sprite sprite)
    {
        // Parts are unique by sprite; adding a sprite already present does nothing.
        if (Parts.Find(data => data.Sprite == sprite) == null)
        {
            Parts.Add(new SpireItemPartData(sprite));
        }
    }
}
