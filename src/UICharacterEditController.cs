/*
 * Edits the character currently held by a character view. One button rerolls the face, another
 * rerolls the name, and the gender switch changes the gender and then rerolls both.
 */
using LogicEngine;
using VALSAFEN.Portraits;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

public class UICharacterEditController : MonoBehaviour
{
    public UICharacterView CharacterView;
    public Button FaceRollButton;
    public Button NameRollButton;
    public Button GenderSwitchButton;
    /// <summary>
    /// Read from the view on every use, so each button acts on whatever character the view holds at
    /// click time.
    /// </summary>
    private Character character => CharacterView.Data;

    private void Awake()
    {
        FaceRollButton?.onClick.AddListener(OnFaceRollClick);
        NameRollButton?.onClick.AddListener(OnNameRollClick);
        GenderSwitchButton?.onClick.AddListener(OnGenderSwitchClick);
    }

    private void OnGenderSwitchClick()
    {
        // Any gender other than male switches to male.
        if (character.Gender == Dictionary.Gender_Obj.Male)
        {
            SetGender(Dictionary.Gender_Obj.Female);
        }
        else
        {
            SetGender(Dictionary.Gender_Obj.Male);
        }
    }

    private void SetGender(clGender gender)
    {
        character.Gender = gender;
        // The face is regenerated before the name, and each roll refreshes the view on its own.
        RollPortrait();
        RollName();
    }

    private void RollName()
    {
        CharacterGenerator.GenerateName(character);
        CharacterView?.Refresh();
    }

    private void OnFaceRollClick()
    {
        RollPortrait();
    }

    private void OnNameRollClick()
    {
        RollName();
    }

    private void RollPortrait()
    {
        character.Face = CharacterGenerator.GenerateFace(character);
        // The portrait is rebuilt after the new face is stored, and the view is refreshed after
        // that.
        PortraitGenerator.CreatePortrait(character, null);
        CharacterView?.Refresh();
    }
}
