/*
 * Group view typed to EncounterEntityAttack items, adding nothing to its base.
 */
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIAttacksGroup : UIBaseGroupView<EncounterEntityAttack>
{
}
