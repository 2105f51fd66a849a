/*
 * Shows a small popup at the mouse where the player picks how many units to split off an item.
 * Show wires the buttons and quantity controls, and every change goes through SetSplit, which
 * updates both the stored amount and the item view. Accept reports the chosen amount through the
 * OnItemSplit callback, and Cancel reports 0. Either button then hides the form.
 */
using System;
using LogicEngine;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
    public class UIItemSplitForm : UIForm
    {
        public Action<int> OnItemSplit;
        
        public UIItemView UiItemView;
        public UIQuantityControls QuantityControls;
        public Button AcceptButton;
        public Button CancelButton;

        private clItem _item;
        private int splitAmount;
        private const int DefaultSplitValue=1;

        public void Show(clItem item, Action<int> itemSplitAction)
        {
            base.Show();

            SetPos(GM.InputManager.UIMousePos);
            
            OnItemSplit = itemSplitAction;
            _item = item;
            UiItemView?.SetData(_item);
            
            // Clearing the listeners first means a second Show call does not leave two handlers on
            // each button.
            AcceptButton.onClick.RemoveAllListeners();
            CancelButton.onClick.RemoveAllListeners();

            AcceptButton.onClick.AddListener(OnAcceptClick);
            CancelButton.onClick.AddListener(OnCancelClick);

            // The controls receive 0, the item's full quantity, DefaultSplitValue and SetSplit, so
            // their changes land in splitAmount.
            QuantityControls.Init(0, _item.Quantity, DefaultSplitValue, SetSplit);
        }

        private void SetSplit(int split)
        {
            splitAmount = split;
            UiItemView.Quantity.SetValue(splitAmount);
        }

        public void OnCancelClick()
        {
            // The callback gets 0 on cancel, so callers must treat 0 as "no split".
            OnItemSplit?.Invoke(0);
            Hide();
        }

        public void OnAcceptClick()
        {
            OnItemSplit?.Invoke(splitAmount);
            Hide();
        }

        public void OnSubClick()
        {
            // This check and the one in OnAddClick keep splitAmount between 0 and the item's
            // quantity. For example, with a quantity of 5 and splitAmount at 5, OnAddClick does
            // nothing.
            if (splitAmount > 0)
            {
                SetSplit(splitAmount-1);
            }
        }

        public void OnAddClick()
        {
            if (splitAmount < _item.Quantity)
            {
                SetSplit(splitAmount+1);
            }
        }
    }
}
