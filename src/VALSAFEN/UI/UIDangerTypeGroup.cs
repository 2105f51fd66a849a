/*
 * Group view bound to DangerType, adding nothing to its generic base.
 */
using LogicEngine;

namespace VALSAFEN.UI
{
    public class UIDangerTypeGroup : UIBaseGroupView<DangerType>
    {
    }
}
