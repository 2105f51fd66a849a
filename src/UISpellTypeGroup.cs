/*
 * Group view over spell types that adds nothing to its generic base.
 */
using VALSAFEN.UI;

using LogicEngine;

public class UISpellTypeGroup : UIBaseGroupView<SpellType>
{
}
