/*
 * Group view listing Element items, with all behavior inherited.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public class UIElementsGroup : UIBaseGroupView<Element>
    {
        
    }
}
