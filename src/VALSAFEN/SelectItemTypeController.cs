/*
 * Lets the player pick an item type for a slot by choosing an inventory item. The form lists party
 * items whose type passes the slot's filter, and the first selected item's type goes into the
 * slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using VALSAFEN.UI;
using DG.DeExtensions;
using DG.Tweening;
using LogicEngine;

namespace VALSAFEN
{
    public class SelectItemTypeController : MonoBehaviour
    {
        public VALSAFEN.UI.UIItemTypeSlotView ItemTypeSlot;

        public void ShowItemSelectForm()
        {
            UIInventoryItemSelectForm itemSelectForm = GM.UIManager.CreateForm<UIInventoryItemSelectForm>(null);
            List<clItem> inventoryItems = new List<clItem>(SM.Game.PlayerParty.Inventory.Items);
            
            List<clItem> itemsToIgnore = new List<clItem>();
            if (ItemTypeSlot != null)
            {
                // Filtering is by item type, so every item sharing a rejected type is hidden.
                itemsToIgnore = inventoryItems.FindAll(item => !ItemTypeSlot.Data.CanAddDataFilter(item.ItemType));   
            }
            inventoryItems.RemoveAll(c => itemsToIgnore.Contains(c));
            
            itemSelectForm.Show(inventoryItems, OnItemsSelected);
        }

        public void OnItemsSelected(List<clItem> items)
        {
            if (ItemTypeSlot != null)
            {
                // Only the type of the first selected item is used; any further selections are
                // ignored.
                if (!items.IsNullOrEmpty())
                {
                    ItemTypeSlot.SetItem(items[0].ItemType);
                }
            }
        }
    }
}
