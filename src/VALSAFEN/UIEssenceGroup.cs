/*
 * Group view that lists Essence entries, with all behavior taken from UIBaseGroupView.
 */
using LogicEngine;
using VALSAFEN.UI;

namespace VALSAFEN
{
    public class UIEssenceGroup : UIBaseGroupView<Essence> { }
}
