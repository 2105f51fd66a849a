/*
 * Shows a character next to one speech text looked up by tag ID; Show opens the form before
 * filling both views.
 */
using LogicEngine;
using VALSAFEN.UI;

public class UICharacterSpeechForm : UIForm
{
    [AutoReference]
    public UICharacterView CharacterView;
    [AutoReference]
    public UITextView Speech;
    
    public void Show(Character character, long tagID)
    {
        Show();
        CharacterView?.SetData(character);
        Speech?.SetID(tagID);
    }
}
