/*
 * Queues an item for use in a card battle. Items not flagged UseImmediately go into the battle
 * state's ItemsToUse list, and flagged items become a UseItemCommand on the game logic queue.
 * Either way the battle's CanUseAlchemy flag is then set to false, and CanExecute refuses further
 * items while that flag stays false.
 */
using UnityEngine;

namespace LogicEngine
{
    public class AddItemToEncounterCommand : IPlayerCommand
    {
        public clItem Item;

        public override string ToString()
        {
            return $"COMMAND: Will use {Item} on the start of round";
        }

        public override Player GetPlayer()
        {
            return SM.GameLogic.Player;
        }

        public AddItemToEncounterCommand(clItem item)
        {
            Item = item;
        }

        public override void Execute()
        {
            if (!CanExecute())
            {
                return;
            }

            if (!Item.ItemType.UseImmediately)
            {
                // When no battle state exists, the null-conditional skips the add and the item is
                // not queued anywhere, though alchemy locking below is skipped too.
                Cards.CardBattleState.instance?.ItemsToUse.Add(Item);
            }
            else
            {
                SM.GameLogic.AddCommand(new UseItemCommand(Item));
            }

            if (Cards.CardBattleState.instance != null)
            {
                Cards.CardBattleState.instance.CanUseAlchemy.Value = false;
            }
        }

        public override bool CanExecute()
        {
            if (Item == null)
            {
                return false;
            }

            // Outside a battle the left side is null, and null does not equal false, so this check
            // lets the command through.
            if (Cards.CardBattleState.instance?.CanUseAlchemy.Value == false)
            {
                return false;
            }

            return true;
        }
    }
}
