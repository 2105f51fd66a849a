/*
 * Announces that a character's injury has progressed, showing the character with the old and new
 * injury and playing a sound. A command whose new trait is not an injury hides the form instead.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using UniRx;

public class UIInjuryProgressionNotification : UIForm
{
    public UITextView Header;
    public UITextView Description;
    public UICharacterView CharacterView;
    public UIInjuryTraitView OldInjuryTraitView;
    public UIInjuryTraitView NewInjuryTraitView;
    
    public void Show(ProgressionTraitCommand command)
    {
        if (command.FutureTrait is InjuryTrait)
        {
            Show();
            VALSAFEN.GM.AudioManager.PlaySFX("Injury_Gain");
            CharacterView?.SetData(command.Character);
            // A previous trait that is not an injury reaches this view as null, because the cast
            // uses as.
            OldInjuryTraitView?.SetData(command.PreviousTrait as InjuryTrait);
            NewInjuryTraitView?.SetData(command.FutureTrait as InjuryTrait);
        }
        else
            Hide();
    }
}
