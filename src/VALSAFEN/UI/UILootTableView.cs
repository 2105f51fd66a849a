/*
 * Flattens a loot table into one Loot holding each entry's Item followed by its Items, shows it as
 * a single-entry group, and destroys that group on destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using LogicEngine;


namespace VALSAFEN.UI
{	public class UILootTableView : UIBaseDataView<LootTable>
	{   
		public UILootGroup LootGroup;
		
		public override void InitData()
		{
			base.InitData();

			if (Data == null)
				return;

			var lootGroup = new Loot();
			Data.Loot.ForEach( l => {
				lootGroup.Items.Add( l.Item );
				lootGroup.Items.AddRange( l.Items );
			});
			 
			LootGroup?.CreateGroup(new List<Loot>(){ lootGroup });
		}
		
		public override void Destroy()
		{
			base.Destroy();
			
			LootGroup?.DestroyGroup();
		}
	}
}
