/*
 * Group view that lists Goal entries, with all behavior taken from UIBaseGroupView.
 */
using LogicEngine;
using VALSAFEN.UI;

namespace VALSAFEN
{
    public class UIGoalsGroup : UIBaseGroupView<Goal>
    {
    }
}
