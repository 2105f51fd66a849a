/*
 * Creature list group: with no filters and at least one creature, it gets an empty filter list; by
 * default it lists every creature.
 */
using LogicEngine;

namespace VALSAFEN.UI
{
	public class UICreatureGroup : UIBaseGroupView<CreatureType>
	{
		public override void CreateFilters()
		{
			if (Filters.IsNullOrEmpty() && GameData.Creatures.IsNullOrEmpty() == false)
			{
				Filters = new System.Collections.Generic.List<FilterData>();
			}
		}

		public override void CreateDefaultGroup()
		{
			base.CreateDefaultGroup();
			CreateGroup(GameData.Creatures);
		}
	}
}
