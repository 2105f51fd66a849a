/*
 * Shows a notification for a trait added to a character, binding the character and the trait
 * whatever its type.
 */
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;


    public class UINewStressNotification : UIForm
    {
        public UITextView Header;
        public UITextView Description;
        public UICharacterView CharacterView;
        public UITraitView TraitView;

        public void Show(AddTraitCommand addTraitCommand)
        {
            base.Show();
            CharacterView?.SetData(addTraitCommand.Character);
            TraitView?.SetData(addTraitCommand.Trait);
        }
    }
