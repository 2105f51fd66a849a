/*
 * Slot view that holds one item type. The slot takes a type from SetData or a drag-and-drop, and
 * can show a ghost preview and a remove button. Drops arrive through the drag-and-drop manager's
 * global event, so the view filters for drops whose container points back at it. Item types set
 * through SetData must pass the slot's filter before SetItem stores them in the slot data and
 * refreshes the view.
 */
using LogicEngine;

namespace VALSAFEN.UI {
	public class UIItemTypeSlotView : UIBaseDataView<UIItemTypeSlot>
	{
		/// <summary>
		/// Preview of a candidate item type, separate from the stored item shown by itemTypeView.
		/// </summary>
		public UIItemTypeView	ItemTypeGhost		;
		public UIItemTypeView	itemTypeView		;

		public UIButton			RemoveItemButton	;

		public override void Init()
		{
			base.Init();

			if(itemTypeView != null)
				itemTypeView.OnClick += Click;
		}

		void RemoveButtonSetVisibility()
		{
			// The remove button is only offered while the slot holds an item type.
			RemoveItemButton?.SetVisible(Data.ItemType != null);
		}

		public override void Destroy()
		{
			base.Destroy();

			if(itemTypeView != null)
				itemTypeView.OnClick -= Click;
		}

		void OnDropComplete(object obj, UIDropContainer dropContainer)
		{
			// Every slot receives every drop, so reference equality picks out the one slot the
			// drop targeted.
			if(ReferenceEquals(dropContainer.Data, this))
			{
				// A dropped item is unwrapped to its item type, so the slot stores types rather
				// than item instances.
				if(obj is clItem item)
					((UIBaseDataView)this).SetData(item.ItemType);

				if(obj is clItemType itemType)
					((UIBaseDataView)this).SetData(itemType);
			}
		}

		internal override void DataEventsSubscribe()
		{
			base.DataEventsSubscribe();

			// The global drop event is tied to the data event lifetime, so unbound views do not
			// react to drops.
			GM.DragNDropManager.OnDropComplete += OnDropComplete;
		}

		internal override void DataEventsUnsubscribe()
		{
			base.DataEventsUnsubscribe();

			GM.DragNDropManager.OnDropComplete -= OnDropComplete;
		}

		public override void InitData()
		{
			base.InitData();

			itemTypeView?.SetData(Data.ItemType);
			// Both visibility and Show or Hide are applied, to match whether the slot holds an
			// item.
			itemTypeView?.SetVisible(Data.ItemType != null);

			if(Data.ItemType == null)
				itemTypeView?.Hide();
			else
				itemTypeView?.Show();

			RemoveButtonSetVisibility();
		}

		public void SetItemTypeGhost(clItemType itemType)
		{
			ItemTypeGhost?.SetData(itemType);
			ItemTypeGhost?.SetVisible(itemType != null);

			if( itemType == null )
				ItemTypeGhost?.Hide();
			else
				ItemTypeGhost?.Show();
		}

		/// <summary>
		/// Stores the type in the slot data without a filter check. Filtering happens in SetData.
		/// </summary>
		public void SetItem(clItemType itemType)
		{
			Data?.SetItem(itemType);
			RemoveButtonSetVisibility();
			Refresh();
		}

		public void RemoveItem()
		{
			Data?.SetItem(null);
			RemoveButtonSetVisibility();
			Refresh();
		}

		public override void SetData(object data)
		{
			base.SetData(data);

			// A type rejected by CanAddDataFilter leaves the slot unchanged. Any non-type data
			// hides the ghost preview.
			if( data is clItemType itemType )
			{
				if(Data.CanAddDataFilter(itemType))
					SetItem(itemType);
			}
			else
				ItemTypeGhost?.Hide();
		}
	}
}
