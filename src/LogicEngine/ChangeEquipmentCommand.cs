/*
 * Changes a character's equipped item. The current item is first unequipped into the party
 * inventory, then the new item, if any, is equipped. A null Equipment therefore just unequips.
 */
using DeInspektor.Attributes;
using LogicEngine;

namespace LogicEngine
{
    public class ChangeEquipmentCommand : ICommand
    {
        public Character Character;

        public clItem Equipment;

        public override string ToString()
        {
            return $"{Character} is equipping {Equipment}";
        }

        /// <summary>
        /// Read through Character.Party on each access, so Character and its Party must be set when
        /// Execute runs.
        /// </summary>
        public Inventory Inventory => Character.Party.Inventory;

        public ChangeEquipmentCommand(Character character, clItem equipment)
        {
            Character = character;
            Equipment = equipment;
        }

        public override void Execute()
        {
            Character.UnequipItem(Inventory);
            if (Equipment != null)
            {
                Character.EquipItem(Equipment);
            }
        }

        public override bool CanExecute()
        {
            // Refused only when both the current and the new item exist and share an ItemType, for
            // example equipping a second item of the same type.
            return Character.Equipment == null || Equipment == null || Character.Equipment.ItemType != Equipment.ItemType;
        }
    }
}
