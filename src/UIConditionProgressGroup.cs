/*
 * Group view of condition progress entries, with nothing added to its base.
 */
using Cards;
using UnityEngine;
using VALSAFEN.UI;
using VALSAFEN;

public class UIConditionProgressGroup : UIBaseGroupView<ConditionProgress>
{
}
