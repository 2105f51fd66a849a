/*
 * Shows an asset's editor object name in the Name text, when Name is assigned.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIAssetView : UIBaseDataView<Asset>
{
    public UITextView Name;
    
    public override void InitData()
    {
        base.InitData();

        Name?.SetValue(Data.EditorObjectName);
    }
}
