/*
 * Group view listing BaseEntity items, with all behavior inherited.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public class UIEncounterBaseEntityGroup : UIBaseGroupView<BaseEntity>
    {
        
    }
}
