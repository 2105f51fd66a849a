using System.Collections.Generic;
using LogicEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// Debug form. One side holds every item type at quantity 50, the other holds the player
    /// party's items. Items are swapped through ExchangeForm.
    /// </summary>
    public class UICheatItemsForm : UIForm
    {
        public UIItemsExchangeForm ExchangeForm;

        public override void Init()
        {
            base.Init();

            var itemsList = new List<clItem>();

            foreach (var itemType in GameData.Items)
            {
                // Each generated item type is created at quantity 50.
                var item = LogicEngine.ItemLogic.CreateItem(itemType, 50);
                itemsList.Add(item);
            }

            // The exchange form moves items between its views' inventories (ItemLogic.MoveItem), so
            // each side is set as an inventory, not as a bare list of views.
            var cheatInventory = new Inventory();
            cheatInventory.AddItems(itemsList);
            ExchangeForm.Inventory01.SetData(cheatInventory);
            ExchangeForm.Inventory02.SetData(SM.Game.PlayerParty.Inventory);

            ExchangeForm.OnComplete += OnComplete;
        }

        private void OnComplete(clItem item, int quantity, UIInventoryView fromInventory, UIInventoryView toInventory) { }
    }
}
