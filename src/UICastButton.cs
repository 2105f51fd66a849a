/*
 * Keeps tooltips in step with a spell scheme view: each time the view raises OnDataSet, every
 * tooltip gets the scheme's spell type.
 */
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UICastButton : MonoBehaviour
{
    public UISpellSchemeView SpellSchemeView;
    public List<UISpellTypeView> Tooltips;

    private SpellScheme _spellScheme;

    void Awake()
    {
        SpellSchemeView.OnDataSet += OnDataSet;
    }

    void OnDestroy()
    {
        SpellSchemeView.OnDataSet -= OnDataSet;
    }

    private void OnDataSet(object obj)
    {
        _spellScheme = obj as SpellScheme;
        foreach (var tooltip in Tooltips)
        {
            // Non-scheme or null data passes null to each tooltip.
            tooltip.SetData(_spellScheme?.SpellType);
        }
    }
}
