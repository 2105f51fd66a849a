/*
 * List group view for custom origin data, adding nothing to its base.
 */
using VALSAFEN.Portraits;

namespace VALSAFEN.UI
{
	public class UICustomOriginsGroup : UIBaseGroupView<CustomOriginData>
	{
	}
}
