/*
 * While the pointer is over this element, three things happen for the enemy that owns the shown
 * spell target. Its attack source marker is shown, its spell type view is shown, and
 * BattleController highlights that owner's spell targets. When the pointer leaves, all three are
 * reversed.
 */
using Cards;
using VALSAFEN;
using UnityEngine;
using UnityEngine.EventSystems;

public class HighlightSourceOnEnter : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public UISpellTargetDataView SpellTargetDataView;

    UIEncounterEntityView GetEnemyView()
    {
        // Finds the enemy by matching each view's Data against the spell target's Owner; if
        // nothing matches, the result is null.
        return BattleController.instance.Enemies.Find(view => view.Data == SpellTargetDataView.Data.Owner);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        UIEncounterEntityView view = GetEnemyView();
        if (view != null)
        {
            view.AttackSourceSelection.Show();
        }

        GetEnemyView()?.AttackView?.SpellTypeView?.Show();

        BattleController.instance.HighlightSpellTargets(SpellTargetDataView.Data.Owner, true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        UIEncounterEntityView view = GetEnemyView();
        if (view != null)
        {
            view.AttackSourceSelection.Hide();
        }

        GetEnemyView()?.AttackView?.SpellTypeView?.Hide();

        BattleController.instance.HighlightSpellTargets(SpellTargetDataView.Data.Owner, false);
    }

    /// <summary>
    /// Hides the source marker so it is not left visible if this element is destroyed while the
    /// pointer is over it.
    /// </summary>
    void OnDestroy()
    {
        UIEncounterEntityView view = GetEnemyView();
        if (view == null)
        {
            return;
        }

        view.AttackSourceSelection.Hide();
    }
}
