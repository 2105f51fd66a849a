/*
 * Group view over arbitrary objects, adding nothing to its base.
 */
using UnityEngine;

namespace VALSAFEN.UI
{
	public class UIObjectDataGroup : UIBaseGroupView<object>
	{
	}
}
