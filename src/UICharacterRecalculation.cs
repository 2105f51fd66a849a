/*
 * Shows a character with progress for its damage and fear tokens and a list of its traits.
 * SetCharacter fills everything, and each later AddTraitCommand for the same character refreshes
 * both tokens and appends the new trait.
 */
using DG.Tweening;
using LogicEngine;
using VALSAFEN.UI;
using TMPro;
using UnityEngine;

public class UICharacterRecalculation : UIBaseElement
{
    public UICharacterView CharacterView;
    public UITraitsGroup TraitsGroup;
    
    public UIConditionTokenProgressView Damage;
    public UIConditionTokenProgressView Fear;
    public Character Character;
    
    public void SetCharacter(Character character)
    {
        Character = character;
        CharacterView?.SetData(Character);
        SetStats();
    }

    private void SetStats()
    {
        Damage?.SetData(Character.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Damage));
        Fear?.SetData(Character.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Fear));
    }

    public void SetCommand(AddTraitCommand command)
    {
        // Commands for any other character are ignored.
        if (Character == command.Character)
        {
            SetStats();
            if (command.Trait != null) TraitsGroup.AddItem(command.Trait);
        }
    }
}
