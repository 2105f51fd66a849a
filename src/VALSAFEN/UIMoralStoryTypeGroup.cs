/*
 * Group view for MoralStoryType items that adds nothing to UIBaseGroupView's behaviour.
 */
using LogicEngine;
using VALSAFEN.UI;

namespace VALSAFEN
{
    public class UIMoralStoryTypeGroup : UIBaseGroupView<MoralStoryType>
    {
    }
}
