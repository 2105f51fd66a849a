/*
 * Group view typed to ActionCost items, adding nothing to its base.
 */
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIActionCostGroup : UIBaseGroupView<ActionCost>
{
}
