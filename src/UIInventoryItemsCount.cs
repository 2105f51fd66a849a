/*
 * Shows the total quantity of items in the inventory bound to an inventory view, and keeps it
 * current as the view receives new inventories and quantities change.
 */
using System;
using System.Linq;
using LogicEngine;
using VALSAFEN.UI;
using UniRx;
using UnityEngine;

public class UIInventoryItemsCount : UIBaseElement
{
    public UITextView CountText;
    public UIInventoryView InventoryView;

    Inventory _inventory;
    IDisposable _disposable;

    public override void Init()
    {
        base.Init();
        InventoryView.OnSet += OnInventorySet;
        if (InventoryView.Data != null)
            OnInventorySet(InventoryView);

    }

    public override void Destroy()
    {
        base.Destroy();
        if (InventoryView != null)
            InventoryView.OnSet -= OnInventorySet;
        _disposable?.Dispose();
    }

    void OnInventorySet(UIBaseDataView<Inventory> view)
    {
        // Disposing the old subscription first keeps only the newest inventory observed; a null
        // inventory leaves the shown count unchanged.
        _disposable?.Dispose();
        
        _inventory = view.Data;
        if (_inventory != null)
        {
            // The sum is rechecked every frame and emitted only when it changes: quantities 2 and
            // 3 show 5, and adding one more shows 6.
            _disposable = _inventory.Items
            .ObserveEveryValueChanged(list => list.Sum(item => item.Quantity))
            .Subscribe(OnCountChange);
        }
    }

    void OnCountChange(int count)
    {
        CountText?.SetValue(count);
    }
}
