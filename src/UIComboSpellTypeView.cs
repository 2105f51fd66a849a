/*
 * Shows a combo spell type beside its two parts, taken from the first two entries of Combo. Each
 * of the three views is optional.
 */
using Cards;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

public class UIComboSpellTypeView : UIBaseDataView<ComboSpellType>
{
    public UISpellTypeView SpellTypeView;
    public UISpellTypeView SpellA;
    public UISpellTypeView SpellB;

    public override void InitData()
    {
        base.InitData();
        SpellTypeView?.SetData(Data);     
        SpellA?.SetData(Data.Combo[0]);
        SpellB?.SetData(Data.Combo[1]);
    }
}
