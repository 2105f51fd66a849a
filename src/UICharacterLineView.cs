/*
 * Shows a character line: the character plus the speech text chosen for that character's gender.
 * Data that is not a line hides the view.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using TMPro;

public class UICharacterLineView : UIBaseDataView<CharacterLine>
{
    [AutoReference]
    public UICharacterView CharacterView;
    [AutoReference]
    public UITextView Speech;

    public override void SetData(object data)
    {
        if (data is CharacterLine line)
        {
            SetData(line);
        }
        else
        {
            Hide();
        }
    }

    public override void InitData()
    {
        base.InitData();
        var character = Data.GetCharacter();
        // A line with no character leaves both the character view and the speech unchanged.
        if (character != null)
        {
            CharacterView?.SetData(character);
            Speech?.SetID(Data.GetLineID(character.Gender));
        }
    }
}
