/*
 * Lets the player fill a mage slot with a party member in a card battle. Show records the battle
 * and the slot, lists the Character members of MageParty that are neither chosen nor already
 * playing, and disables confirm. A click puts that character into the slot at once and enables
 * confirm, and ConfirmDraft hands the slot to BattleController. Init has to run first so that
 * clicks reach OnCharacterClick.
 */
using LogicEngine;
using VALSAFEN.UI;
using System.Collections.Generic;

namespace Cards
{
    public class UICharacterDraftForm : UIForm
    {
        [AutoReference]
        public UICharactersGroup CharactersGroup;

        public UIButton ConfirmButton;

        CardBattleState _cardBattleState;
        UIMageSlot _mageSlot;

        public override void Init()
        {
            base.Init();

            CharactersGroup.OnClickItem += OnCharacterClick;
        }

        private void OnCharacterClick(Character character)
        {
            _mageSlot?.SetCharacter(character);
            ConfirmButton?.SetAvailable(true);
        }

        public void Show(CardBattleState cardBattleState, UIMageSlot mageSlot)
        {
            Show(null);
            _mageSlot = mageSlot;
            _cardBattleState = cardBattleState;

            CharactersGroup?.CreateGroup(GetAvailableCharacters());
            ConfirmButton?.SetAvailable(false);
        }

        private List<Character> GetAvailableCharacters()
        {
            List<Character> result = new List<Character>();

            // Party members that are not Character instances are skipped.
            foreach (var member in _cardBattleState.MageParty.Members)
            {
                if (member is Character character && !IsInEncounter(character))
                {
                    result.Add(character);
                }
            }

            return result;
        }

        /// <summary>
        /// A character counts as taken if it is in ChosenMages or any player mage wraps it.
        /// </summary>
        private bool IsInEncounter(Character character)
        {
            return _cardBattleState.ChosenMages.Contains(character)
                || _cardBattleState.PlayerMages.Find(mage => mage.Character == character) != null;
        }

        public void ConfirmDraft()
        {
            BattleController.instance.OnConfirmDraft(_mageSlot);
        }
    }

}
