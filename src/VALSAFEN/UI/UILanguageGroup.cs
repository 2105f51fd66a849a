/*
 * Group view that lists language entries.
 */
using LogicEngine;

namespace VALSAFEN.UI {
	public class UILanguageGroup : UIBaseGroupView<LanguageData>
	{
	}
}
