/*
 * Shows a recipe's ingredients and its resulting item. The result appears only once its discovery
 * entry is discovered, and each ingredient is marked available or not by whether the player
 * party's inventory holds it.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIRecipeView : UIBaseDataView<Recipe>
{
    public UIItemTypeGroup ItemTypesGroup;
    public UIItemTypeView ItemTypeView;
    public GameObject UnavailableIndicator;

    public override void InitData()
    {
        base.InitData();

        if (ItemTypesGroup != null)
        {
            // Existing views are reused by index only when there is one view per ingredient;
            // otherwise the group is rebuilt.
            if (!ItemTypesGroup.ViewsList.IsNullOrEmpty() && ItemTypesGroup.ViewsList.Count == this.Data.Items.Count)
            {
                for (var i = 0; i < this.Data.Items.Count; i++)
                {
                    var item = this.Data.Items[i];
                    ItemTypesGroup.ViewsList[i].SetData(item);
                }
            }
            else
            {
                ItemTypesGroup.CreateGroup(this.Data.Items);
            }
        }

        // A missing discovery card or entry counts as undiscovered, which hides both the result
        // view and its sustenance view.
        var itemType = Data.GetItem();
        var entry = GM.DiscoveryManager.GetDiscoveryCard(itemType)?.GetEntry(Data);
        bool discovered =  entry?.Discovered ?? false;
        
        ItemTypeView?.SetData(itemType);
        ItemTypeView?.SetVisible(discovered);
        
        ItemTypeView?.SustenenceView?.SetVisible(discovered);

        // Needs a running game; ingredient views without data or without an icon image are left
        // unchanged.
        if (SM.Game != null && ItemTypesGroup != null)
        {
            foreach (UIItemTypeView item in ItemTypesGroup.ViewsList)
            {
                if (item.Data != null)
                {
                    if (item?.Icon?.Image != null)
                    {
                        if (SM.Game.PlayerParty.Inventory.FindItem(item.Data) != null)
                        {
                            // A null material puts the image back on its default material, undoing
                            // the unavailable look set by an earlier InitData.
                            item.Icon.Image.material = null;
                            item.SetAvailable(true);
                        }
                        else
                        {
                            item.Icon.Image.material = MaterialManager.InventoryItemUnavailable;
                            item.SetAvailable(false);
                        }
                    }
                }
            }
        }
    }
    
}
