/*
 * Represents one player's turn: constructing it makes that player current, raises PlayerTurnStart
 * and records the listed command types as the ones allowed during the turn.
 */
using System;

namespace LogicEngine
{
    public class PlayerTurnState : State
    {
        public Player Player;
        public static Action<Player> PlayerTurnStart;

        public override string ToString()
        {
            return "Player Turn - " + Player.Name;
        }

        public PlayerTurnState(Player player)
        {
            Player = player;
            SM.GameLogic.CurrentPlayer = Player;
            PlayerTurnStart?.Invoke(player);

            AllowedCommandTypes.Add(typeof(EndPlayerTurnCommand));
            AllowedCommandTypes.Add(typeof(MoveCommand));
            AllowedCommandTypes.Add(typeof(ConsumeItemCommand));
            AllowedCommandTypes.Add(typeof(UseItemCommand));
            AllowedCommandTypes.Add(typeof(Cards.AddTokenCommand));
            AllowedCommandTypes.Add(typeof(Cards.RemoveTokenCommand));

            Init();
        }

        public override void Execute()
        {
            // Reasserted on each Execute because constructing another PlayerTurnState replaces
            // CurrentPlayer.
            SM.GameLogic.CurrentPlayer = Player;
            base.Execute();
        }
    }
}
