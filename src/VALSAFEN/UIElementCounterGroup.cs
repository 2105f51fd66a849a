/*
 * Group view listing ElementCounter items, with all behavior inherited.
 */
using VALSAFEN.UI;

namespace VALSAFEN
{
    public class UIElementCounterGroup : UIBaseGroupView<ElementCounter>
    {
        
    }
}
