/*
 * Group view specialized to mood schemes, adding nothing to its base.
 */
using LogicEngine;

namespace VALSAFEN.UI
{
	public class UIMoodSchemeGroup : UIBaseGroupView<MoodScheme>
	{
		
	}
}
