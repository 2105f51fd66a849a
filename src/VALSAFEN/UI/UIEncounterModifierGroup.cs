/*
 * Group view bound to EncounterModifier, adding nothing to its base.
 */
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UIEncounterModifierGroup : UIBaseGroupView<EncounterModifier>
    {

    }
}
