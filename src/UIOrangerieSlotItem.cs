/*
 * Binds one Orangerie slot view, switching between a plant state and a harvest state depending on
 * whether the slot is planted.
 */
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine.UI;

public class UIOrangerieSlotItem : UIBaseDataView<OrangerieSlot>
{
    [AutoReference]
    public UIItemTypeView PlantItemTypeView;
    
    [AutoReference]
    public UIItemTypeView ResultItemTypeView;
    
    [AutoReference]
    public UIEssenceValueView HarvestCost;
    
    [AutoReference]
    public UIButton HarvestButton;
    
    [AutoReference]
    public UIButton PlantButton;

    public override void InitData()
    {
        base.InitData();

        PlantItemTypeView?.SetData(Data.ItemType);
        ResultItemTypeView?.SetData(Data.ItemType);
        ResultItemTypeView?.SetVisible(Data.IsPlanted());
        // Shows the first essence cost, or null when the slot has no cost.
        HarvestCost?.SetData(Data.Cost?.EssenceCost[0]);
        // The plant button shows only before planting, and the harvest button and result view only
        // after it; CanPlant and CanHarvest set their availability.
        PlantButton?.SetVisible(!Data.IsPlanted());
        PlantButton?.SetAvailable(Data.CanPlant());
        HarvestButton?.SetVisible(Data.IsPlanted());
        HarvestButton?.SetAvailable(Data.CanHarvest());
    }
}
