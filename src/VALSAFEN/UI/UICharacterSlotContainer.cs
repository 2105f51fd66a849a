/*
 * Character slots for the UI: a serializable slot record holding one Character with a change
 * callback and an add filter, a group that finds empty slots and collects their characters, and a
 * view that shows the slot's character, accepts dropped characters the filter allows and opens a
 * profile form. The view's SetCharacter and RemoveItem go through the slot, so OnSetCharacter
 * listeners fire. A drop assigns the field directly and only refreshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LogicEngine;

namespace VALSAFEN.UI {
    [Serializable]
    public class UICharacterSlot {
        public Character Character;

        public void SetCharacter(Character character) {
            Character = character;
            OnSetCharacter?.Invoke(this);
        }

        public Action<UICharacterSlot> OnSetCharacter;

        /// <summary>
        /// By default every character is rejected, so a slot accepts drops only after its owner
        /// assigns a filter.
        /// </summary>
        public Func<Character, bool> CanAddDataFilter = (character) => false;
    }

    public class UICharacterSlotsGroup : UIBaseGroupView<UICharacterSlot> {
        public Func<Character, bool> CanAssignDiscipleFilter;
        public Action<UICharacterSlot> OnChangeItem;

        public UICharacterSlotView GetFreeSlot() {
            // Returns the first view whose slot has no character, or null when all are filled; the
            // cast assumes the group holds UICharacterSlotView items.
            return (UICharacterSlotView)ViewsList.Find(s => s.Data.Character == null);
        }

        public List<Character> GetCharacters() {
            // Gives one entry per view in view order, with null for empty slots.
            return ViewsList.Select(v => v?.Data).Select(slot => slot.Character).ToList();
        }
    }

    public class UICharacterSlotView : UIBaseDataView<UICharacterSlot> {
        public UICharacterView CharacterView;

        public override void Init() {
            base.Init();
            if (CharacterView != null) {
                CharacterView.OnClick += Click;
            }
        }

        public override void Destroy() {
            base.Destroy();
            if (CharacterView != null) {
                CharacterView.OnClick -= Click;
            }
        }

        public override void InitData() {
            base.InitData();
            CharacterView?.SetData(Data.Character);
            CharacterView?.SetVisible(Data.Character != null, false);

            if (Data.Character == null) {
                CharacterView?.Hide();
            }
            else {
                CharacterView?.Show();
            }
        }

        public void SetCharacter(Character character) {
            Data.SetCharacter(character);
            Refresh();
        }

        public override void SetData(object data) {
            base.SetData(data);
            if (data is Character character && Data.CanAddDataFilter(character)) {
                Data.Character = character;
                Refresh();
            }
        }

        public override void ShowDetails() {
            base.ShowDetails();
            if (Data?.Character != null) {
                GM.UIManager.CreateForm<UICharacterProfileForm>()?.Show(Data?.Character);
            }
        }

        public void RemoveItem() {
            Data?.SetCharacter(null);
            Refresh();
        }
    }
}
