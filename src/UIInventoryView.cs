/*
 * Lists an inventory's items through an items group and refreshes the view when items are added or
 * removed or when the group refreshes. A null inventory clears the group, so no stale items are
 * left on screen.
 */
using VALSAFEN.UI;


using LogicEngine;
using VALSAFEN;

public class UIInventoryView: UIBaseDataView<Inventory>
{
	public UIInventoryItemsGroup ItemsGroup;


	public override void InitData()
	{
		base.InitData();
		
		if (Data == null)
		{
			ItemsGroup?.DestroyGroup();
			return;
		}
		
		ItemsGroup?.CreateGroup(Data.Items);
	}

	internal override void DataEventsSubscribe()
	{
		base.DataEventsSubscribe();
		if (Data != null)
		{
			this.Data.Items.OnAddItem += OnItemsChange;
			this.Data.Items.OnRemoveItem += OnItemsChange;

			// Subscribes whenever an items group is assigned.
			if (ItemsGroup != null)
			{
				ItemsGroup.OnRefresh += OnItemsRefresh;
			}
		}
	}

	void OnItemsRefresh()
	{
		Refresh();
	}

	/// <summary>
	/// Additions and removals both go through this one handler.
	/// </summary>
	void OnItemsChange(clItem item)
	{
		Refresh();
	}

	internal override void DataEventsUnsubscribe()
	{
		base.DataEventsUnsubscribe();
		if (Data != null)
		{
			this.Data.Items.OnAddItem -= OnItemsChange;
			this.Data.Items.OnRemoveItem -= OnItemsChange;

			// The refresh handler is removed only when the group has any handlers.
			if (ItemsGroup?.OnRefresh != null)
			{
				ItemsGroup.OnRefresh -= OnItemsRefresh;
			}
		}
	}

	/// <summary>
	/// The handlers are also detached here after base cleanup. In C#, removing a handler that is
	/// not attached does nothing, so detaching twice has no effect.
	/// </summary>
	public override void Destroy()
	{
		base.Destroy();
		if (Data != null)
		{
			this.Data.Items.OnAddItem -= OnItemsChange;
			this.Data.Items.OnRemoveItem -= OnItemsChange;
			
			if (ItemsGroup?.OnRefresh != null)
			{
				ItemsGroup.OnRefresh -= OnItemsRefresh;
			}
		}
	}
}
