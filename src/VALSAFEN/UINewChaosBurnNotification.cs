/*
 * Handles an added trait. When the trait is in the ChaosBurn trait group, the form shows, plays
 * the Disease_Gain sound and fills the character and trait views. For any other trait it hides
 * instead.
 */
using Cards;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public class UINewChaosBurnNotification : UIForm
    {
        public UITextView Header;
        public UITextView Description;
        public UICharacterView CharacterView;
        public UITraitView TraitView;

        public void Show(AddTraitCommand addTraitCommand)
        {
            if (addTraitCommand.Trait.Groups.Contains(GameData.TraitGroups_Obj.ChaosBurn))
            {
                Show();
                GM.AudioManager.PlaySFX("Disease_Gain");
                CharacterView?.SetData(addTraitCommand.Character);
                TraitView?.SetData(addTraitCommand.Trait);
            }
            else
            {
                Hide();
            }
        }
    }
}
