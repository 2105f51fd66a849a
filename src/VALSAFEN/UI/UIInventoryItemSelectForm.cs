/*
 * Item picker form that reports a choice to OnInventoryItemSelect as a one-item list and then
 * hides. A choice completes in three ways: clicking the use slot while an item is selected,
 * dropping an item onto the use slot, or double-clicking an item in InventoryItemsGroup. The Show
 * overloads differ in what they list: the current groups, a given list with type filters hidden,
 * or a party's inventory. Only the overloads that take a callback set one, and every completion
 * needs a callback.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using System.Linq;
using UniRx;
using UnityEngine;

namespace VALSAFEN.UI
{

    public class UIInventoryItemSelectForm : UIForm
    {
        public Action<List<clItem>> OnInventoryItemSelect;

        [AutoReference] public UIInventoryItemsGroup InventoryItemsGroup;
        [AutoReference] public UIItemTypeGroup ItemsGhostGroup;
        [AutoReference] public UIInventoryItemsGroup InventoryItemsStackGroup;

        [AutoReference] public UIItemTypeFiltersController ItemTypeFiltersController;

        [AutoReference] public UIDropContainer UseContainer;

        /// <summary>
        /// Set by single clicks through SelectItem and cleared on each Show, so the use slot does
        /// nothing until an item is picked again.
        /// </summary>
        private ReactiveProperty<clItem> _selectedItem = new ReactiveProperty<clItem>();

        /// <summary>
        /// Ensures the double-click stream is built only once for the form's lifetime, not once per
        /// Show.
        /// </summary>
        private bool _doubleClickSetupDone;

        public override void Show(RectTransform parent = default)
        {
            base.Show(parent);

            _selectedItem.Value = null;

            if (InventoryItemsGroup != null)
            {
                InventoryItemsGroup.OnSelectItem = SelectItem;
            }

            if (InventoryItemsStackGroup != null)
            {
                InventoryItemsStackGroup.OnSelectItem = SelectItem;
            }

            DoubleClickSetup();

            if (UseContainer != null)
            {
                // Removing the handler and then adding it keeps exactly one handler, however many
                // times Show runs.
                UseContainer.OnClick -= OnSlotClick;
                UseContainer.OnClick += OnSlotClick;
            }

            GM.DragNDropManager.OnDropComplete -= OnDropComplete;
            GM.DragNDropManager.OnDropComplete += OnDropComplete;
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();
            GM.DragNDropManager.OnDropComplete -= OnDropComplete;
        }

        private void OnDropComplete(object o, UIDropContainer dropContainer)
        {
            // Only drops of an item onto this form's use slot count; other objects or targets are
            // ignored.
            if (o is clItem item && dropContainer == UseContainer)
            {
                CompleteItemSelection(item);
            }
        }

        private void OnSlotClick()
        {
            if (_selectedItem.Value != null)
            {
                CompleteItemSelection(_selectedItem.Value);
            }
        }

        private void DoubleClickSetup()
        {
            if (_doubleClickSetupDone || InventoryItemsGroup == null)
            {
                return;
            }
            _doubleClickSetupDone = true;
            var itemClicked = new ReactiveProperty<clItem>();
            InventoryItemsGroup.OnClickItem += (item) => { itemClicked.SetValueAndForceNotify(item); };

            // Clicks are grouped into bursts, and each buffer closes 300 ms after the last
            // non-null click. A burst of two or more clicks on one item counts as a double click:
            // A, A within 300 ms gives [A, A] and fires, while A, B holds two distinct items and
            // is dropped. SkipLatestValueOnSubscribe ignores the property's initial null.
            itemClicked
                .SkipLatestValueOnSubscribe()
                .Buffer(itemClicked
                    .Where(l => l != null)
                    .Throttle(TimeSpan.FromMilliseconds(300))
                )
                .Where(xs => xs.Count >= 2 && xs.Distinct().Count() == 1)
                .Subscribe(xs =>
                {
                    OnItemDoubleClick(xs[0]);
                });
        }

        private void OnItemDoubleClick(clItem item)
        {
            CompleteItemSelection(item);
        }

        public void Show(Action<List<clItem>> onSelectAction)
        {
            // The callback is set after Show, replacing any earlier one for this showing.
            Show();
            OnInventoryItemSelect = onSelectAction;
        }

        private void SelectItem(clItem item)
        {
            _selectedItem.Value = item;
        }

        private void CompleteItemSelection(clItem item)
        {
            // With no callback, nothing is reported and the form stays open. The plain Show()
            // overload leaves the callback as it was.
            if (OnInventoryItemSelect == null)
            {
                return;
            }

            var itemsList = new List<clItem>();
            itemsList.Add(item);

            OnInventoryItemSelect?.Invoke(itemsList);

            Hide();
        }

        internal void Show(List<clItem> items, Action<List<clItem>> onSelectAction)
        {
            Show();

            // Type filters are hidden, and the groups are filled with exactly the supplied items.
            ItemTypeFiltersController?.Hide();
            CreateItems(items);

            OnInventoryItemSelect = onSelectAction;
        }

        private void CreateGhostItems(List<clItemType> itemList)
        {
            ItemsGhostGroup?.CreateGroup(itemList);
        }

        private void HideFilters()
        {
            InventoryItemsGroup?.ItemsFilter?.Hide();
            InventoryItemsStackGroup?.ItemsFilter?.Hide();
        }

        private void CreateItems(List<clItem> itemList)
        {
            InventoryItemsGroup?.CreateGroup(itemList);
            // Both groups get the same list, and either one may be unassigned.
            InventoryItemsStackGroup?.CreateGroup(itemList);
        }

        /// <summary>
        /// Lists the party's inventory but sets no callback, so completing a choice depends on
        /// OnInventoryItemSelect having been assigned directly.
        /// </summary>
        public void Show(Party party)
        {
            Show();

            var itemList = party.Inventory.Items;
            CreateItems(itemList);
        }
    }
}
