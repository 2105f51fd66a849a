/*
 * Group view typed for recipe data, adding nothing to its base.
 */
using LogicEngine;
using VALSAFEN.UI;

public class UIRecipeGroup : UIBaseGroupView<Recipe>
{
}
