/*
 * Applies an item to a chosen character. ItemLogic.ConsumeItem builds the resulting commands, and
 * they are queued with this command as the anchor. The owning player is always
 * SM.GameLogic.Player.
 */
using DG.Tweening;
using UnityEngine;

namespace LogicEngine
{
    public class ConsumeItemCommand : IPlayerCommand
    {
        public Character Character;
        public clItem Item;

        public override string ToString()
        {
            return $"COMMAND: Use item {Item} on a {Character}";
        }

        public override Player GetPlayer()
        {
            return SM.GameLogic.Player;
        }

        public ConsumeItemCommand(Character character, clItem item)
        {
            Character = character;
            Item = item;
        }

        public override void Execute()
        {
            if (!CanExecute())
            {
                return;
            }

            var commands = ItemLogic.ConsumeItem(Item, Character);
            // This command is passed as the anchor that AddAfterCommand positions the produced
            // commands against.
            SM.GameLogic.AddAfterCommand(commands, this);
        }

        public override bool CanExecute()
        {
            if (Character == null || Item == null)
            {
                return false;
            }

            return true;
        }
    }
}
