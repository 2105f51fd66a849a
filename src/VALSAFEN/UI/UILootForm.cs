/*
 * Shows a list of looted items and optional essence values, filling each group only when its view
 * is assigned.
 */
using System.Collections.Generic;
using LogicEngine;

namespace VALSAFEN.UI
{
	public class UILootForm : UIForm
	{
		[AutoReference] public UIInventoryItemsGroup ItemsGroup;
		[AutoReference] public UIEssenceValueGroup EssenceValueGroup;

		private List<clItem> _items = new List<clItem>();
		
		public void Show(List<clItem> items, List<EssenceValue> essenceValues = null)
		{
			Show();
			ItemsGroup?.CreateGroup(items);
			EssenceValueGroup?.CreateGroup(essenceValues);
		}
	}
}
