/*
 * Drives the computer player's turn by reacting to two game-logic events. When an AI turn state
 * starts, it resets per-turn state on parties, areas, dangers and locations, and queues every
 * entity that can move. After each execution of that state, it asks the current entity's move
 * behaviour for one command and hands it to the game logic. When no entity yields a command, it
 * ends the AI player's turn instead.
 */
using System.Collections.Generic;

namespace LogicEngine
{
    public class AILogic
    {
        /// <summary>
        /// Commands generated but not yet handed to the game logic; one is dequeued per AI state
        /// execution.
        /// </summary>
        private Queue<IPlayerCommand> _commands = new Queue<IPlayerCommand>();
        /// <summary>
        /// The entity whose moves are still being generated; it stays selected across calls until
        /// it stops moving or returns no command.
        /// </summary>
        private ICanMove _currentMoveEntity;
        private Queue<ICanMove> _moveEntities = new Queue<ICanMove>();

        /// <summary>
        /// Both handlers act only when the state is a turn state belonging to the AI player.
        /// </summary>
        public AILogic(GameLogic gameLogic)
        {
            gameLogic.OnStateAfterExecute += OnStateAfterExecute;
            gameLogic.OnStateStart += OnStateStart;
        }

        private void OnStateStart(State state)
        {
            if (IsAITurnState(state))
            {
                NewTurn();
                // Reset must come before queuing so CanMove below sees the new turn's values.
                _moveEntities.Clear();
                _commands.Clear();

                List<Party> movableParties =
                    SM.Game.Map.AIParties.FindAll(party => party.CanMove());
                foreach (Party party in movableParties)
                {
                    _moveEntities.Enqueue(party);
                }

                // A copy is iterated, so any change DestroyArea makes to the map's list doesn't
                // disturb this loop.
                List<Area> areas = new List<Area>(SM.Game.Map.Areas);
                foreach (Area area in areas)
                {
                    // An area already standing on its target is removed and not queued, and
                    // neither are its dangers.
                    if (area.MoveBehaviour is TargetBehaviour targetBehaviour &&
                        area.Coord == targetBehaviour.Target)
                    {
                        area.DestroyArea();
                        continue;
                    }

                    if (area.CanMove())
                    {
                        _moveEntities.Enqueue(area);
                    }

                    foreach (var danger in area.Dangers)
                    {
                        if (danger.CanMove())
                        {
                            _moveEntities.Enqueue(danger);
                        }
                    }
                }
            }
        }

        private void NewTurn()
        {
            foreach (Party party in SM.Game.Map.AIParties)
            {
                party.NewTurn();
            }

            foreach (Area area in SM.Game.Map.Areas)
            {
                area.NewTurn();
                foreach (var danger in area.Dangers)
                {
                    danger.NewTurn();
                }
            }

            foreach (Location location in SM.Game.Map.Locations)
            {
                location.NewTurn();
            }
        }

        private void OnStateAfterExecute(State state)
        {
            if (IsAITurnState(state))
            {
                GenerateCommands();
                // Submitting exactly one command per execution keeps the cycle going: that
                // command's execution raises this event again.
                if (_commands.Count == 0)
                    SM.GameLogic.AddCommand(new EndPlayerTurnCommand(SM.GameLogic.AIPlayer));
                else
                    SM.GameLogic.AddCommand(_commands.Dequeue());
            }
        }

        public void GenerateCommands()
        {
            GenerateMoveCommands();
        }

        /// <summary>
        /// Yields at most one command per call. For example, with queue [A, B] where A returns
        /// null, A is dropped, B is dequeued, and B's command is queued; B stays current for the
        /// next call.
        /// </summary>
        private void GenerateMoveCommands()
        {
            if (_currentMoveEntity == null && _moveEntities.Count > 0)
            {
                _currentMoveEntity = _moveEntities.Dequeue();
            }

            if (_currentMoveEntity == null)
            {
                return;
            }

            if (_currentMoveEntity.CanMove())
            {
                IPlayerCommand command = _currentMoveEntity.GetMoveBehaviour().GetCommand(_currentMoveEntity);
                if (command != null)
                {
                    _commands.Enqueue(command);
                }
                else
                {
                    _currentMoveEntity = null;
                    // Recursion skips finished entities until one produces a command or the queue
                    // runs out, so depth is bounded by the queue length.
                    GenerateMoveCommands();
                }
            }
            else
            {
                _currentMoveEntity = null;
                GenerateMoveCommands();
            }
        }

        private void AddMoveCommand(ICanMove moveEntity)
        {
            if (moveEntity.CanMove())
            {
                IPlayerCommand command = moveEntity.GetMoveBehaviour().GetCommand(moveEntity);
                AddCommand(command);
            }
        }

        private void AddCommand(IPlayerCommand command)
        {
            // Null commands are discarded rather than queued.
            if (command != null)
            {
                _commands.Enqueue(command);
            }
        }

        private bool IsAITurnState(State state)
        {
            if (state is PlayerTurnState playerTurnState)
            {
                // Any other state type is treated as not the AI's turn.
                return playerTurnState.Player == SM.GameLogic.AIPlayer;
            }

            return false;
        }
    }
}
