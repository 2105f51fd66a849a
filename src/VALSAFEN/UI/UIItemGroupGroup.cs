/*
 * Group view bound to clItemGroup, adding nothing to its base.
 */
using LogicEngine;

namespace VALSAFEN.UI
{
    public class UIItemGroupGroup : UIBaseGroupView<clItemGroup>
    {
    }
}
