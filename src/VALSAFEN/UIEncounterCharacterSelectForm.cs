/*
 * Lets the player place party characters into a fixed set of slots and then start the encounter.
 * Show builds the character list, wires the click handlers once and gives each slot fresh data
 * whose callback and filter point back into this form. Selection state lives in _selectedCharacter
 * and _selectedSlot: picking a character and then a slot, or a slot and then a character, places
 * the character, and clicking two filled slots in turn swaps them. Each slot change hides the
 * characters already placed and enables the start button when any slot is filled.
 */
using System.Collections.Generic;
using System.Linq;
using Cards;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using Character = LogicEngine.Character;

namespace VALSAFEN
{
    public class UIEncounterCharacterSelectForm : UIForm
    {
        [AutoReference] public List<UICharacterSlotView> CharacterSlots;
        [AutoReference] public UICharactersGroup CharactersGroup;
        public UIButton BeginEncounterButton;

        private MovingParty _party;
        private Character _selectedCharacter;
        private UICharacterSlotView _selectedSlot;
        /// <summary>
        /// Slot clicks use lambdas, which a -= cannot match, so this flag limits adding them to the
        /// first Show.
        /// </summary>
        private bool _slotClicksSubscribed;
        
        public void Show(MovingParty party)
        {
            Show();
            _party = party;
            var allCharacters = party.Members.Cast<Character>().ToList();
            
            CharactersGroup.CreateGroup(allCharacters);
            // Handlers are attached only once, so showing the form again does not stack them.
            CharactersGroup.OnClickItem -= OnCharacterSelect;
            CharactersGroup.OnClickItem += OnCharacterSelect;
            
            CharacterSlots.ForEach(slot => {
                slot.SetData(new UICharacterSlot{
                    OnSetCharacter = OnSetCharacter,
                    CanAddDataFilter = CanAddCharacterToSlot
                }, true);
                if (!_slotClicksSubscribed)
                    slot.OnClick += () => OnSlotSelect(slot);
            });
            _slotClicksSubscribed = true;

            BeginEncounterButton.onClick.RemoveListener(OnStartEncounterClick);
            BeginEncounterButton.onClick.AddListener(OnStartEncounterClick);
            BeginEncounterButton.SetAvailable(CanStartEncounter());
        }

        private void OnStartEncounterClick()
        {
            Hide();
            SM.GameLogic.AddCommand(new ChooseMagesCommand(GetSelectedCharacters()));
        }

        /// <summary>
        /// Reads every slot in order, so empty slots become null entries in the list sent with
        /// ChooseMagesCommand.
        /// </summary>
        private List<IPartyMember> GetSelectedCharacters()
        {
            return CharacterSlots
                .Select(view => view.Data.Character)
                .Cast<IPartyMember>().ToList();
        }

        private void OnSlotSelect(UICharacterSlotView slot)
        {
            // Clicking the already selected slot while it holds a character empties it.
            if (slot == _selectedSlot && slot.Data.Character != null)
            {
                slot.SetCharacter(null);
                return;
            }
            
            _selectedSlot?.SetSelected(false);
            
            
            // Swap case: no character is picked and a different filled slot was selected before.
            // Both slots are emptied before being refilled, so neither character is still in a
            // slot when CanAddCharacterToSlot runs. For example, if slot A holds X and slot B
            // holds Y, selecting A and then B puts Y in A and X in B.
            if (_selectedCharacter == null && _selectedSlot != null && _selectedSlot != slot 
                                                                   && _selectedSlot.Data.Character != null)
            {
                var newSlot = slot.Data.Character;
                var selectedSlot = _selectedSlot.Data.Character;
                slot.SetCharacter(null);
                _selectedSlot.SetCharacter(null);
                slot.SetCharacter(selectedSlot);
                _selectedSlot.SetCharacter(newSlot);
                // After a swap no slot stays selected.
                _selectedSlot = null;
            }
            else
            {
                _selectedSlot = slot;
                // A character picked earlier goes into this slot and any occupant is shown in the
                // list again, the same steps as AssignCharacterToSlot.
                if (_selectedCharacter != null)
                {
                    var characterInSlot = _selectedSlot?.Data?.Character;
                    if (characterInSlot != null)
                    {
                        var viewForCharacter = CharactersGroup.GetView(characterInSlot);
                        viewForCharacter?.Show();
                        _selectedSlot.SetCharacter(null);
                    }
                    _selectedSlot.SetCharacter(_selectedCharacter);
                    CharactersGroup.GetView(_selectedCharacter)?.Hide();
                    _selectedSlot = null;
                    _selectedCharacter = null;
                    CharactersGroup.DeselectAll();
                    CharacterSlots.ForEach(view => view.Deselect());
                }
            }
            
            // Only a slot left waiting for a character stays highlighted.
            _selectedSlot?.SetSelected(true);
        }

        private void OnCharacterSelect(Character character)
        {
            // Clicking the picked character again while it is unplaced drops it into the first
            // empty slot; when no slot is empty, the code falls through and the character stays
            // selected.
            if (_selectedCharacter != null && _selectedCharacter == character && !IsInSlot(_selectedCharacter))
            {
                var emptySlot = CharacterSlots.Find(slot => slot.Data.Character == null);
                if (emptySlot != null)
                {
                    _selectedSlot = emptySlot;
                    AssignCharacterToSlot();
                    return;
                }
            }
            
            // Removes the highlight from the previous pick before replacing it.
            CharactersGroup.GetView(_selectedCharacter)?.SetSelected(false);
            _selectedCharacter = character;
            
            if (_selectedSlot != null)
            {
                AssignCharacterToSlot();
            }

            CharactersGroup.GetView(_selectedCharacter)?.SetSelected(true);
        }
        
        /// <summary>
        /// Requires _selectedSlot to be set. Any occupant returns to the list, the picked character
        /// is placed and hidden, and then all selection state and highlights are cleared.
        /// </summary>
        private void AssignCharacterToSlot()
        {
            var characterInSlot = _selectedSlot?.Data?.Character;
            if (characterInSlot != null)
            {
                var viewForCharacter = CharactersGroup.GetView(characterInSlot);
                viewForCharacter?.Show();
                _selectedSlot.SetCharacter(null);
            }
            
            _selectedSlot.SetCharacter(_selectedCharacter);
            CharactersGroup.GetView(_selectedCharacter)?.Hide();
            _selectedSlot = null;
            _selectedCharacter = null;
            CharactersGroup.DeselectAll();
            CharacterSlots.ForEach(view => view.Deselect());
        }

        private void OnSetCharacter(UICharacterSlot slot)
        {
            // Hides every character view whose character sits in a slot and shows the others.
            CharactersGroup.ViewsList.ForEach(view => view.SetVisible(!IsInSlot(view.Data)));
            BeginEncounterButton.SetAvailable(CanStartEncounter());
        }

        private bool CanStartEncounter()
        {
            // One filled slot is enough to start.
            return CharacterSlots.Any(slot => slot.Data.Character != null);
        }

        private bool IsInSlot(Character character)
        {
            return CharacterSlots.Any(slot => slot.Data.Character == character);
        }
        
        private bool CanAddCharacterToSlot(Character character)
        {
            return !IsInSlot(character);
        }

        /// <summary>
        /// Opens an item selection form listing only the current battle's mage party inventory
        /// items whose type has use abilities.
        /// </summary>
        public void ShowAlchemy()
        {
            var instance = VALSAFEN.GM.UIManager.CreateForm<UIInventoryItemSelectForm>();
            instance?.Show(CardBattleState.instance.MageParty.Inventory.Items.FindAll(item 
                                                                                => !item.ItemType.UseAbilities.IsNullOrEmpty()), null);
        }
    }
}
