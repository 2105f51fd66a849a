/*
 * Uses an item with no target character. ItemLogic.UseItem builds the resulting commands, and they
 * are queued with this command as the anchor. AddItemToEncounterCommand creates this command for
 * items flagged UseImmediately.
 */
namespace LogicEngine
{
    public class UseItemCommand : IPlayerCommand
    {
        public clItem Item;

        public override string ToString()
        {
            return $"COMMAND: Use {Item}";
        }

        public override Player GetPlayer()
        {
            return SM.GameLogic.Player;
        }

        public UseItemCommand(clItem item)
        {
            Item = item;
        }

        public override void Execute()
        {
            if (!CanExecute())
            {
                return;
            }

            var commands = ItemLogic.UseItem(Item);
            // This command is passed as the anchor that AddAfterCommand positions the produced
            // commands against.
            SM.GameLogic.AddAfterCommand(commands, this);
        }

        public override bool CanExecute()
        {
            if (Item == null)
            {
                return false;
            }

            return true;
        }
    }
}
