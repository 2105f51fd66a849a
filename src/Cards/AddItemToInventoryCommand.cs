/*
 * Adds a quantity of one item type to an inventory as a command. The static OnAddItem hook fires
 * first, and GetLog turns the command into a log entry with a single item line and its source.
 */
using System;
using System.Collections.Generic;
using LogicEngine;

namespace Cards
{
	public class AddItemToInventoryCommand : ICommand
	{
		public object Source;
		public clItemType Item;
		public int Count;
		public Inventory Inventory;
		public static Action<Inventory> OnAddItem;

		public override string ToString()
		{
			return $"Adding {Item}—{Count} to {Inventory}";
		}
		
		public AddItemToInventoryCommand(
			object source,
			IHaveInventory haveInventory,
			clItemType item,
			int count)
		{
			Source = source;
			Item = item;
			Count = count;
			// The inventory is read from its owner once, here, so the command targets whatever
			// inventory the owner held at construction.
			Inventory = haveInventory.Inventory;
		}
		
		public AddItemToInventoryCommand(
			object source,
			Inventory inventory,
			clItemType item,
			int count)
		{
			Source = source;
			Item = item;
			Count = count;
			Inventory = inventory;
		}
		
		public override void Execute()
		{
			// Subscribers run before the add, so they see the inventory as it was before the items
			// arrive.
			OnAddItem?.Invoke(Inventory);
			Inventory.AddItem(Item, Count);
		}

		public override bool CanExecute()
		{
			return true;
		}

		public LogItems GetLog()
		{
			var logItem = new LogItems();
			logItem.Items = new List<clItem>
			{
				new clItem
				{
					ItemType = Item,
					Quantity = Count
				}
			};
			logItem.Source = Source;
			return logItem;
		}
	}
}
