/*
 * Builds the retreat button's tooltip text from the battle state. SetRetreat stores whether
 * retreat is allowed and rebuilds a table of lazily evaluated variables. It then hands that table
 * to both text views and picks tag IDs for the allowed or the blocked case. Hovering the control
 * calls SetRetreat again with CardBattleState's current CanRetreat value, so the text is refreshed
 * each time the pointer enters.
 */
using System;
using System.Collections.Generic;
using Cards;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIRetreatController : MonoBehaviour, IPointerEnterHandler
{
    public bool IsCharacter;

    [AutoReference]
    public UIButton Button;

    [AutoReference]
    public UIMultiTextView MultiTextView;

    [AutoReference]
    public UIMultiTextView CantRetreatTextView;

    private bool _canRetreat;

    /// <summary>
    /// Tag IDs passed to the text views; they are used as given.
    /// </summary>
    long retreat_id = 7461971496100114180L;
    long retreat_descr_id = 8473677655921142919L;
    long retreat_character_shift_id = 5133397896746512727L;

    long cant_retreat_id = 7461971496100114180L;
    long cant_retreat_descr_id = 1553979355956981515L;

    /// <summary>
    /// Placeholder name to value getter; rebuilt on every SetRetreat call.
    /// </summary>
    Dictionary<string, Func<string>> _variables;

    public void SetRetreat(bool canRetreat)
    {
        _canRetreat = canRetreat;

        // The lambdas read CardBattleState when the view evaluates them, not when the dictionary
        // is built. For example, in round 2 with a RetreatCondition of 3, "rounds" and "power_1"
        // yield "2", and "power" and "power_2" yield "3".
        _variables = new Dictionary<string, Func<string>>
        {
            { "rounds", () => CardBattleState.instance.CurrentRound.Value.ToString() },
            { "power", () => CardBattleState.instance.RetreatCondition.ToString() },
            { "power_1", () => CardBattleState.instance.CurrentRound.Value.ToString()},
            { "power_2", () => CardBattleState.instance.RetreatCondition.ToString() },
        };

        if (_canRetreat)
        {
            ShowCanRetreat();
        }
        else
        {
            ShowCanNotRetreat();
        }
    }

    void ShowCanRetreat()
    {
        CantRetreatTextView?.SetVariables(_variables);
        MultiTextView?.SetVariables(_variables);

        // Only the non-character variant replaces the header tag; a character keeps whatever
        // header the view already had and gets just the description.
        if (IsCharacter == false)
        {
            MultiTextView?.SetTagID(retreat_id);
            MultiTextView?.SetDescriptionTagID(retreat_descr_id);
        }
        else
        {
            MultiTextView?.SetDescriptionTagID(retreat_descr_id);
        }
    }

    /// <summary>
    /// CantRetreatTextView receives the variables but no tag ID here; only MultiTextView switches
    /// to the blocked texts.
    /// </summary>
    void ShowCanNotRetreat()
    {
        CantRetreatTextView?.SetVariables(_variables);
        MultiTextView?.SetVariables(_variables);
        MultiTextView?.SetTagID(cant_retreat_id);
        MultiTextView?.SetDescriptionTagID(cant_retreat_descr_id);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        SetRetreat(CardBattleState.instance.CanRetreat.Value);
    }
}
