/*
 * Group view listing EncounterAttack items, with all behavior inherited.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public class UIEncounterAttacksGroup : UIBaseGroupView<EncounterAttack>
    {
        
    }
}
