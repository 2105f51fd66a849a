/*
 * Group view bound to Loot, adding nothing to its base.
 */
using LogicEngine;

namespace VALSAFEN.UI
{
    public class UILootGroup : UIBaseGroupView<Loot>
    {
    }
}
