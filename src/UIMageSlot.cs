/*
 * Slot that holds an optional Character. Assigning one hides the draft button, assigning null
 * shows it, and every assignment deselects the slot.
 */
using LogicEngine;
using Sirenix.OdinInspector;
using VALSAFEN.UI;
using UnityEngine;

public class UIMageSlot : UISelectableElement
{
    public UIButton DraftButton;
    public UICharacterView CharacterView;
    public Character Character;
    public GameObject Instructions;


    public void SetCharacter(Character character)
    {
        Character = character;
        
        DraftButton?.SetVisible(character == null);
        
        Deselect();
    }
}
