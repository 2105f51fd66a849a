/*
 * Lists an inventory's items and refreshes the view when its items group refreshes. InitData reads
 * Data.Items without a null check, so the inventory must be set.
 */
using VALSAFEN.UI;


using LogicEngine;
using VALSAFEN;
using Newtonsoft.Json;

public class UIItemInventoryView : UIBaseDataView<Inventory>
{
	public UIItemsGroup ItemsGroup;
	public override void InitData()
	{
		base.InitData();
		ItemsGroup?.CreateGroup(Data.Items);
	}

	internal override void DataEventsSubscribe()
	{
		base.DataEventsSubscribe();
		if (Data != null)
		{
			// Subscribes whenever an items group is assigned.
			if (ItemsGroup != null)
			{
				ItemsGroup.OnRefresh += OnItemsRefresh;
			}
		}
	}

	void OnWeightChange(int newWeight)
	{
	}

	void OnItemsRefresh()
	{
		Refresh();
	}
	
	
	void OnItemsChange(clItem item)
	{
		Refresh();
	}

	internal override void DataEventsUnsubscribe()
	{
		base.DataEventsUnsubscribe();

		if (Data != null)
		{
			// The handler is removed only when the group has any handlers.
			if (ItemsGroup?.OnRefresh != null)
			{
				ItemsGroup.OnRefresh -= OnItemsRefresh;
			}
		}
	}
}
