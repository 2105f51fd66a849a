/*
 * Spellbook form used during an encounter. Showing it also displays the encounter effects on every
 * enemy view in BattleController, and hiding it removes them again.
 */
using Cards;
using DeInspektor.Attributes;
using LogicEngine;
using Sirenix.Utilities;
using VALSAFEN.UI;
using UnityEngine;

public class UISpellbookEncounterForm : UISpellbookForm
{
    public override void Show(RectTransform parent = null)
    {
        base.Show(parent);
        ShowTokens();
    }

    private void ShowTokens()
    {
        BattleController.instance.Enemies.ForEach(view => view.ShowEncounterEffects());
    }

    public override void Hide()
    {
        base.Hide();
        HideTokens();
    }

    private void HideTokens()
    {
        BattleController.instance.Enemies.ForEach(view => view.HideEncounterEffects());
    }
}
