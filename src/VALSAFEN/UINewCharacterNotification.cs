/*
 * Shows a notification for a newly added character and fills the character view from the command
 * when that view is assigned.
 */
using Cards;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;


namespace VALSAFEN
{
    public class UINewCharacterNotification : UIForm
    {
        [AutoReference] public UITextView Header;
        [AutoReference] public UITextView Description;
        [AutoReference] public UICharacterView CharacterView;

        public void Show(AddNewCharacterCommand command)
        {
            Show();

            CharacterView?.SetData(command.Character);
        }
    }
}
