/*
 * Tracks a character's ailments against the difficulty's ailment limit. It follows the character
 * shown by CharacterView and rebinds on each data change. It rebuilds the slot list, the count
 * text and the near-death marker whenever a trait is added to or removed from that character.
 */
using System.Collections.Generic;
using VALSAFEN.UI;
using UnityEngine;

public class UIConditionsProgressIndicator : MonoBehaviour
{
    public UITextView ValueText;
    public UICharacterView CharacterView;
    public UIConditionProgressGroup ConditionProgressGroup;
    public UIBaseElement NearDeathIndicator;

    private LogicEngine.Character _character;

    private void Awake()
    {
        SetCharacter(CharacterView.Data);

        CharacterView.OnDataSet += OnDataSet;
    }

    private void OnDataSet(object data)
    {
        SetCharacter(CharacterView.Data);
    }

    private void SetCharacter(LogicEngine.Character character)
    {
        // Handlers on the previous character are dropped before binding, so switching characters
        // leaves none behind. A null character leaves the last one stored but unsubscribed.
        Unsubscribe();
        
        if (character == null)
        {
            return;
        }
        
        _character = character;

        _character.TraitSystem.Traits.OnAddItem += OnChangeItem;
        _character.TraitSystem.Traits.OnRemoveItem += OnChangeItem;

        UpdateTraits();
    }

    private void UpdateTraits()
    {
        var ailments = _character.TraitSystem.GetAilments();
        
        List<ConditionProgress> dataList = new List<ConditionProgress>();

        var max = LogicEngine.SM.Game.GameSettings.GetDifficultyModifier(
            LogicEngine.Dictionary.Tags_Obj.MAX_AILMENTS);
        
        // The list always has exactly max slots, with ailments first and empty slots after: with
        // max 3 and one ailment the slots are trait, empty, empty and the text reads 1/3.
        for (int i = 0; i < max; i++)
        {
            var data = new ConditionProgress();
            if (ailments.Count > i)
            {
                data.Trait = ailments[i];
            }

            dataList.Add(data);
        }

        ConditionProgressGroup?.CreateGroup(dataList);
        
        ValueText?.SetData($"{ailments.Count}/{max}");
        
        // Shown only when exactly one free slot remains, for example 2 ailments of 3.
        NearDeathIndicator?.SetVisible(max - ailments.Count == 1);
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Unsubscribe()
    {
        if (_character == null)
        {
            return;
        }
        
        _character.TraitSystem.Traits.OnAddItem -= OnChangeItem;
        _character.TraitSystem.Traits.OnRemoveItem -= OnChangeItem;
    }

    private void OnChangeItem(LogicEngine.Trait item)
    {
        UpdateTraits();
    }
}
