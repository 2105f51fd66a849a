/*
 * Adds a list of items to an inventory as one command. The static OnAddItems hook fires before the
 * add, and GetLog exposes the same list and source as a log entry.
 */
using System;
using System.Collections.Generic;

namespace Cards
{
	using LogicEngine;

	public class AddItemsToInventoryCommand : ICommand
	{
		public object Source;
		public List<clItem> Items;
		public Inventory Inventory;
		public static Action<Inventory> OnAddItems;

		public override string ToString()
		{
			var itemsStr = "Adding ";
			foreach (var id in Items)
			{
				// Each item is followed by a semicolon, so items a and b give "Adding a;b; to"
				// plus the inventory.
				itemsStr += $"{id};";
			}

			return $"{itemsStr} to {Inventory}";
		}
		
		public AddItemsToInventoryCommand(
			IHaveInventory haveInventory,
			List<clItem> items,
			object source)
		{
			Source = source;
			Items = items;
			Inventory = haveInventory.Inventory;
		}
		
		public AddItemsToInventoryCommand(
			Inventory inventory,
			List<clItem> items, 
			object source)
		{
			Source = source;
			Items = items;
			Inventory = inventory;
		}
		
		public override void Execute()
		{
			OnAddItems?.Invoke(Inventory);
			Inventory.AddItems(Items);
		}

		public override bool CanExecute()
		{
			return true;
		}

		public LogItems GetLog()
		{
			// The log entry holds the command's own Items list rather than a copy, so a change to
			// one shows in the other.
			return new LogItems()
			{
				Items = Items,
				Source = Source
			};
		}
	}
}
