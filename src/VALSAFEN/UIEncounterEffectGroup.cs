/*
 * Group view listing EncounterEffect items, with all behavior inherited.
 */
using DG.Tweening;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public class UIEncounterEffectGroup : UIBaseGroupView<EncounterEffect>
    {
        
    }
}
