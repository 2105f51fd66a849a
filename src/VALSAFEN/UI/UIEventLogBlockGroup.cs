/*
 * A group view specialised for LogBlock items, with all behaviour taken from UIBaseGroupView.
 */
using LogicEngine;

namespace VALSAFEN.UI
{
	public class UIEventLogBlockGroup : UIBaseGroupView<LogBlock>
	{
    }
}
