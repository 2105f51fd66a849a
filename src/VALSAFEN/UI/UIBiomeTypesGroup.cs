/*
 * Biome list group that builds one filter per biome from its ID and name, only when none exist
 * yet, and lists every biome by default.
 */
using LogicEngine;
using System.Linq;

namespace VALSAFEN.UI
{
	public class UIBiomeTypesGroup : UIBaseGroupView<clBiomeType>
	{
		public override void CreateFilters()
		{
			if (Filters.IsNullOrEmpty())
			{
				Filters = GameData.Biomes.Select(biome => new FilterData(biome.ID, biome.Name)).ToList();
			}
		}

		public override void CreateDefaultGroup()
		{
			base.CreateDefaultGroup();
			CreateGroup(GameData.Biomes);
		}
	}
}
