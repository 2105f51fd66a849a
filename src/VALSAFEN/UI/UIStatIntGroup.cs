/*
 * Group view for integer stats, adding nothing to its base.
 */
using LogicEngine;

namespace VALSAFEN.UI
{
	public class UIStatIntGroup : UIBaseGroupView<StatInt>
	{
	}
}
