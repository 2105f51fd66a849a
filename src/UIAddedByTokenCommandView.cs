/*
 * Static display of an AddedByTokenCommand. It shows only the view that matches the kind of asset
 * that added the token, tags item assets with alchemy and equipment icons, and shows one icon of
 * the source token type per AddedByValue.
 */
using Cards;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class UIAddedByTokenCommandView : UIBaseDataView<AddedByTokenCommand>
{
    public UIStatTypeView StatTypeView;
    public UITraitView TraitView;
    public UIItemTypeView ItemTypeView;
    public UIConditionTokenTypeView ResultTokenTypeView;
    public UIConditionTokenTypeView AddedByTokenTypeView;
    public UIConditionTokenTypeGroup AddedByTokenTypeGroup;
    public UIBaseElement EquipmentIcon;
    public UIBaseElement AlchemyIcon;

    public override void InitData()
    {
        base.InitData();

        // Each as-cast yields null unless the asset is of that type, so the views for other kinds
        // are given null and hidden.
        Trait statTrait = Data.AddedByAsset as Trait;
        clItemType itemType = Data.AddedByAsset as clItemType;
        ConditionTokenType tokenType = Data.AddedByAsset as ConditionTokenType;
        StatType statType = Data.AddedByAsset as StatType;

        TraitView?.SetData(statTrait);
        TraitView?.SetVisible(statTrait != null);

        StatTypeView?.SetData(statType);
        StatTypeView?.SetVisible(statType != null);

        AddedByTokenTypeView?.SetData(tokenType);
        AddedByTokenTypeView?.SetVisible(tokenType != null);

        // An item asset shows its item view, plus each group icon only if the item's Groups
        // contain that group; without an item, the item view and both icons are hidden.
        if (itemType != null)
        {
            ItemTypeView?.Show();
            ItemTypeView?.SetData(itemType);

            AlchemyIcon?.SetVisible(itemType.Groups.Contains(LogicEngine.GameData.ItemGroups_Obj.Alchemy));
            EquipmentIcon?.SetVisible(itemType.Groups.Contains(LogicEngine.GameData.ItemGroups_Obj.Equipment));
        }
        else
        {
            ItemTypeView?.Hide();
            AlchemyIcon?.Hide();
            EquipmentIcon?.Hide();
        }

        ResultTokenTypeView?.SetData(Data.TokenType);
        
        // The source group is filled only for token-type assets, one AddData call per
        // AddedByValue, so a value of 2 adds two icons.
        if (tokenType != null)
        {
            for (int i = 0; i < Data.AddedByValue; i++)
            {
                AddedByTokenTypeGroup?.AddData(tokenType);
            }
        }
    }
}
