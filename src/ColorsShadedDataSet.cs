/*
 * Maps IDs to shaded color entries, returning the Placeholder entry itself when no entry has the
 * ID. CreateType does nothing, so the list holds only what is stored in the asset.
 */
using LogicEngine;
using VALSAFEN.Portraits;
using VALSAFEN.Spire;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ColorsShadedDataSet", menuName = "+++/Sets/ColorsShaded")]
public class ColorsShadedDataSet : VALSAFEN.DataSet
{
    public ColorShadedData Placeholder;
    public List<ColorShadedData> Colors = new List<ColorShadedData>();

    public override void CreateType()
    {

    }

    public ColorShadedData GetColor(long id)
    {
        ColorShadedData data = Colors.Find(data => data.ID == id);
        if (data != null)
        {
            return data;
        }

        return Placeholder;
    }
}
