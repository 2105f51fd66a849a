/*
 * Handles a gained disease. The form appears only when the command's trait is a DiseaseTrait; it
 * then plays the Disease_Gain sound and shows the character, the trait and its duration. Any other
 * trait hides the form.
 */
using Cards;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;


namespace VALSAFEN
{
    public class UINewDiseaseNotification : UIForm
    {
        public UITextView Header;
        public UITextView ConversionDescription;
        public UITextView ConsumptionDescription;
        public UICharacterView CharacterView;
        public UIDiseaseTraitView DiseaseTraitView;

        public void Show(AddTraitCommand addTraitCommand)
        {
            if(addTraitCommand.Trait is DiseaseTrait diseaseTrait)
            {
                Show();
                GM.AudioManager.PlaySFX("Disease_Gain");
                CharacterView?.SetData(addTraitCommand.Character);
                DiseaseTraitView?.SetData(diseaseTrait);
                DiseaseTraitView?.Duration?.SetValue(addTraitCommand.Duration);

                // A ConditionToken source shows the conversion text and hides the consumption
                // text, and any other source does the opposite, so only one of the two
                // descriptions is shown.
                if(addTraitCommand.Source is ConditionToken)
                {
                    ConversionDescription?.Show();
                    ConsumptionDescription?.Hide();
                }
                else
                {
                    ConversionDescription?.Hide();
                    ConsumptionDescription?.Show();
                }

            }
            else
            {
                Hide();
            }
        }
    }
}
