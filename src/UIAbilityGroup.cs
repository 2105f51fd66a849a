/*
 * Group view for Ability items; it adds nothing to UIBaseGroupView.
 */
using LogicEngine;
using VALSAFEN.UI;

public class UIAbilityGroup : UIBaseGroupView<Ability>
{
}
