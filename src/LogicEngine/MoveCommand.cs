/*
 * Requests that an entity move to a hex coordinate by switching the game logic to a MoveToState
 * for that entity and target.
 */
namespace LogicEngine
{
    public class MoveCommand : IPlayerCommand
    {
        /// <summary>
        /// Stored explicitly, unlike commands that always report SM.GameLogic.Player as their
        /// player.
        /// </summary>
        public Player Player;
        public ICanMove MovingEntity;
        public HexCoord Coord;

        public override string ToString()
        {
            return $"COMMAND: Move - {MovingEntity}";
        }

        public MoveCommand(Player player, ICanMove movingEntity, HexCoord coord)
        {
            Player = player;
            MovingEntity = movingEntity;
            Coord = coord;
        }

        public override Player GetPlayer()
        {
            return Player;
        }

        public override void Execute()
        {
            if (!CanExecute())
            {
                return;
            }

            SM.GameLogic.SetNextState(new MoveToState(MovingEntity, Coord));
        }

        public override bool CanExecute()
        {
            // Only the current player's moves are accepted; unlike EndPlayerTurnCommand, the
            // current state is not checked.
            return SM.GameLogic.CurrentPlayer == GetPlayer();
        }
    }
}
