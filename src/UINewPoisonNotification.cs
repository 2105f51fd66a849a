/*
 * Announces a poison trait added to a character by playing a sound and binding the character and
 * trait views.
 */
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;


    public class UINewPoisonNotification : UIForm
    {
        public UITextView Header;
        public UITextView Description;
        public UICharacterView CharacterView;
        public UIPoisonTraitView poisonTraitView;

        public void Show(AddTraitCommand addTraitCommand)
        {
            if (addTraitCommand.Trait is PoisonTrait poisonTrait)
            {
                base.Show();
                GM.AudioManager.PlaySFX("Injury_Gain");
                CharacterView?.SetData(addTraitCommand.Character);
                poisonTraitView?.SetData(poisonTrait);
            }
            else
            {
                // A command carrying any other trait type hides the form instead.
                Hide();
            }
        }
    }
