/*
 * Group view for MoralChoice items that adds nothing to UIBaseGroupView's behaviour.
 */
using LogicEngine;
using VALSAFEN.UI;

namespace VALSAFEN
{
    public class UIMoralChoiceGroup : UIBaseGroupView<MoralChoice>
    {

    }
}
