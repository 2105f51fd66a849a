/*
 * Removes a character's equipped item. The constructor records the item equipped at creation, and
 * Execute unequips without passing an inventory, whereas ChangeEquipmentCommand passes the party
 * inventory.
 */
namespace LogicEngine
{
    public class DestroyEquipmentCommand : ICommand
    {
        public Character Character;
        public clItem Equipment;

        public override string ToString()
        {
            // Reads the live Character.Equipment, so after Execute this text no longer names the
            // stored Equipment.
            return $"{Character.Equipment} is destroyed on {Character}";
        }

        public DestroyEquipmentCommand(Character character)
        {
            Character = character;
            Equipment = Character.Equipment;
        }

        public override void Execute()
        {
            if (!CanExecute())
            {
                return;
            }

            Character.UnequipItem(null);
        }

        public override bool CanExecute()
        {
            // Checks the current equipment at execution time, not the stored Equipment field.
            return Character.Equipment != null;
        }
    }
}
