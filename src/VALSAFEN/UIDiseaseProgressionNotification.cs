/*
 * Tells the player that a character's disease turned into another one, using the command's
 * previous and future traits. A future trait that is not a disease hides the form instead. All
 * three descriptions are hidden first, and then at most one is shown according to the source: a
 * condition token type shows the conversion text, a trait shows the external text, and a trait
 * duration shows the time text.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public class UIDiseaseProgressionNotification : UIForm
    {
        public UITextView Header;
        public UITextView ConversionDescription;
        public UITextView ExternalDescription;
        public UITextView TimeDescription;
        public UICharacterView CharacterView;
        public UIDiseaseTraitView OldDiseaseTraitView;
        public UIDiseaseTraitView NewDiseaseTraitView;

        public void Show(ProgressionTraitCommand command)
        {
            if (command.FutureTrait is DiseaseTrait diseaseTrait)
            {
                Show();
                GM.AudioManager.PlaySFX("Disease_Gain");
                CharacterView?.SetData(command.Character, true);
                // The previous trait is cast with as, so a previous trait that is not a disease
                // arrives as null; its duration label is always hidden.
                OldDiseaseTraitView?.SetData(command.PreviousTrait as DiseaseTrait, true);
                OldDiseaseTraitView?.Duration?.Hide();
                NewDiseaseTraitView?.SetData(command.FutureTrait as DiseaseTrait, true);
                ConversionDescription?.Hide();
                ExternalDescription?.Hide();
                TimeDescription?.Hide();

                if (command.Source is ConditionTokenType)
                    ConversionDescription?.Show();

                else if (command.Source is Trait)
                    ExternalDescription?.Show();

                else if (command.Source is TraitDuration)
                    TimeDescription?.Show();
            }
            else
            {
                Hide();
            }
        }
    }
}
