/*
 * Lets the player pick an item for a slot. It opens an item selection form listing the party's
 * inventory minus items the slot's filter rejects, then puts the first selected item into the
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
    public class SelectItemController : MonoBehaviour
    {
        public VALSAFEN.UI.UIItemSlotView ItemSlot;

        public void ShowItemSelectForm()
        {
            UIInventoryItemSelectForm itemSelectForm = GM.UIManager.CreateForm<UIInventoryItemSelectForm>(null);
            // A copy, so removing filtered items leaves the inventory itself alone; without a
            // slot, every item is offered.
            List<clItem> inventoryItems = new List<clItem>(SM.Game.PlayerParty.Inventory.Items);
            
            List<clItem> itemsToIgnore = new List<clItem>();
            if (ItemSlot != null)
            {
                itemsToIgnore = inventoryItems.FindAll(item => !ItemSlot.Data.CanAddDataFilter(item));   
            }
            inventoryItems.RemoveAll(c => itemsToIgnore.Contains(c));
            
            itemSelectForm.Show(inventoryItems, OnItemsSelected);
        }

        public void OnItemsSelected(List<clItem> items)
        {
            if (ItemSlot != null)
            {
                // An empty selection, or no slot, leaves the slot unchanged.
                if (!items.IsNullOrEmpty())
                {
                    ItemSlot.SetItem(items[0]);
                }
            }
        }
    }
}
