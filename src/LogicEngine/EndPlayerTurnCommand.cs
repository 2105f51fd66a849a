/*
 * Ends a player's turn by asking the game logic to switch to GameRoundState. The request is
 * honored only for the current player during a PlayerTurnState.
 */
namespace LogicEngine
{
    public class EndPlayerTurnCommand : IPlayerCommand
    {
        private Player _player;

        public override string ToString()
        {
            return $"COMMAND: End turn - " + _player;
        }

        public EndPlayerTurnCommand(Player player)
        {
            _player = player;
        }

        public override Player GetPlayer()
        {
            return _player;
        }

        public override void Execute()
        {
            if (!CanExecute())
            {
                return;
            }

            SM.GameLogic.SetNextState(typeof(GameRoundState));
        }

        public override bool CanExecute()
        {
            // Both conditions are needed: an end-turn from another player, or one sent outside the
            // player-turn state, is ignored.
            return SM.GameLogic.CurrentPlayer == GetPlayer() && SM.GameLogic.CurrentState is PlayerTurnState;
        }
    }
}
