/*
 * Tells the player that a character's disease was removed, using the data of a RemoveTraitCommand.
 * The form is shown only for disease traits, and any other trait hides it. The intervention text
 * starts hidden and appears only when the command's source is an item type.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public class UIDiseaseCuredNotification : UIForm
    {
        [AutoReference]
        public UITextView Header;
        [AutoReference]
        public UITextView InterventionDescription;
        [AutoReference]
        public UICharacterView CharacterView;
        [AutoReference]
        public UIDiseaseTraitView DiseaseTraitView;

        public void Show(RemoveTraitCommand removeTraitCommand)
        {
            if(removeTraitCommand.Trait is DiseaseTrait diseaseTrait)
            {
                Show();
                CharacterView?.SetData(removeTraitCommand.Character, true);
                DiseaseTraitView?.SetData(diseaseTrait, true);
                InterventionDescription?.Hide();

                if(removeTraitCommand.Source is clItemType)
                    InterventionDescription?.Show();
            }
            else
            {
                Hide();
            }
        }
    }
}
