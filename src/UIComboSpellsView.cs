/*
 * Displays a list of combo spell types by passing the whole list to a group view. The group class
 * adds nothing to its base.
 */
using System.Collections.Generic;
using VALSAFEN.UI;
using UnityEngine;

public class UIComboSpellsView : UIBaseDataView<List<LogicEngine.ComboSpellType>>
{
    public UIComboSpellTypeGroup SpellTypeGroup;

    public override void InitData()
    {
        base.InitData();

        SpellTypeGroup?.CreateGroup(Data);
    }
}
public class UIComboSpellTypeGroup : UIBaseGroupView<LogicEngine.ComboSpellType>
{

}
