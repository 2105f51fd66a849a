/*
 * Group view for MoralStory items that adds nothing to UIBaseGroupView's behaviour.
 */
using LogicEngine;
using VALSAFEN.UI;

namespace VALSAFEN
{
    public class UIMoralStoryGroup : UIBaseGroupView<MoralStory>
    {
    }

}
