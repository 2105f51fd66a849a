/*
 * Group view that lists CreatureFamily items, with no behaviour beyond its generic base.
 */
using LogicEngine;
using VALSAFEN.UI;

public class UICreatureFamilyGroup : UIBaseGroupView<CreatureFamily>
{
}
