/*
 * Group view for mood trait ranges, adding nothing to its base.
 */
using LogicEngine;

namespace VALSAFEN.UI
{
	public class UITraitRangeGroup : UIBaseGroupView<MoodTraitRange>
	{
		
	}
}
