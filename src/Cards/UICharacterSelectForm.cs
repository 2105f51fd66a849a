/*
 * Generic character picker that takes a candidate list, an optional selectability predicate and a
 * completion callback. The predicate both marks views as non-selectable and rejects clicks on
 * them. An accepted click stores the character, shows its preview, enables confirm when it is not
 * null, and opens a profile form. Confirming passes the stored character to the callback and hides
 * the form, and Hide also closes the profile form.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using System;
using System.Collections.Generic;

namespace Cards
{
    public class UICharacterSelectForm : UIForm
    {
        [AutoReference]
        public UICharactersGroup CharactersGroup;

        [AutoReference]
        public UIButton ConfirmButton;

        public UICharacterView SelectedCharacterView;

        Action<Character> _onComplete;
        Character _selectedCharacter;
        Func<Character, bool> _canBeSelected;

        UICharacterProfileForm _characterProfileForm;
        public override void Init()
        {
            base.Init();

            CharactersGroup.OnClickItem += OnCharacterClick;
            ConfirmButton.onClick.AddListener(OnConfirmClick);
        }

        void OnConfirmClick()
        {
            _onComplete?.Invoke(_selectedCharacter);
            Hide();
        }

        void OnCharacterClick(Character character)
        {
            var selectionResult = true;

            // Without a predicate every click is accepted.
            if (_canBeSelected != null)
            {
                selectionResult = _canBeSelected(character);
            }

            if (selectionResult)
            {
                _selectedCharacter = character;

                SelectedCharacterView?.Show();
                SelectedCharacterView?.SetData(_selectedCharacter, notifyParent: true);
                ConfirmButton?.SetAvailable(character != null);

                // A profile form is requested on each accepted click; only the latest reference is
                // kept, and that is the one Hide closes.
                _characterProfileForm = GM.UIManager.CreateForm<UICharacterProfileForm>();
                _characterProfileForm?.Show(_selectedCharacter);
            }
        }

        public void Show(Action<Character> onComplete, List<Character> characters, Func<Character, bool> canBeSelected = null)
        {
            _canBeSelected = canBeSelected;

            Show();
            CharactersGroup?.CreateGroup(characters);

            if (_canBeSelected != null)
            {
                // When no predicate is given, views keep whatever IsSelectable value they already
                // had.
                CharactersGroup?.ViewsList.ForEach(view => view.IsSelectable = canBeSelected(view.Data));
            }

            // Confirm stays off until a click is accepted, so the callback is only reachable after
            // a selection.
            ConfirmButton?.SetAvailable(false);
            SelectedCharacterView?.Hide();

            _onComplete = onComplete;
        }

        public override void Hide()
        {
            base.Hide();
            if (_characterProfileForm != null)
            {
                _characterProfileForm.Hide();
            }
        }
    }

}
