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

            ExchangeForm.ItemsGroup01.CreateGroup(itemsList);
            ExchangeForm.ItemsGroup02.CreateGroup(SM.Game.PlayerParty.GetItems());

            ExchangeForm.OnComplete += OnComplete;
        }

        private void OnComplete(clItem item, int quantity, UIInventoryView fromInventory, UIInventoryView toInventory) { }
    }
}
