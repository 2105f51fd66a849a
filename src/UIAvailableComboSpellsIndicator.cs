/*
 * Tracks the spell type shown by SpellTypeView and sets its own data to the combo spells found for
 * that spell type. Start reads the current spell type once, then follows every later set. A null
 * spell type leaves the previous list in place.
 */
using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UniRx;
using UnityEngine;

public class UIAvailableComboSpellsIndicator : UIBaseDataView<List<ComboSpellType>>
{
    public UISpellTypeView SpellTypeView;

    void Start()
    {
        SpellTypeView.OnSet += OnSetSpellType;
        SetSpellType(SpellTypeView.Data);
    }

    public override void Destroy()
    {
        base.Destroy();

        SpellTypeView.OnSet -= OnSetSpellType;
    }

    void OnSetSpellType(UIBaseDataView<SpellType> spellTypeView)
    {
        SpellType data = spellTypeView.Data;
        SetSpellType(data);
    }

    void SetSpellType(SpellType spellType)
    {
        if(spellType == null)
        {
            return;
        }

        var comboSpells = ComboSpellType.FindComboSpells(spellType);
        List<ComboSpellType> data = comboSpells?.ToList();
        SetData(data);
    }

    public override void OnTooltipShow(UIBaseTooltipTarget t)
    {
        base.OnTooltipShow(t);
    }
}
