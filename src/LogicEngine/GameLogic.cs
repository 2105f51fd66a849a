/*
 * Runs the game's turn flow as two queues driven by one pump: a list of commands and a queue of
 * states. ForceExecute executes at most one queued command per pass, then, if the current state is
 * not busy, swaps in the next queued state and executes it once. After a command runs, control
 * returns through OnClientAnswer, which clears IsRunning and calls Execute again, so commands
 * drain one after another, either at once or when a client handler calls back. Init must run first
 * to create the players and the first state, and GameLogicExtensions reaches the active instance
 * through SM.GameLogic.
 */
using Cards;
using VALSAFEN;
using static VALSAFEN.GM;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LogicEngine
{
    public class GameLogic
    {
        /// <summary>
        /// When set, ExecuteCommand hands it the finished command plus OnClientAnswer, and the
        /// queue waits until the handler calls that continuation; when null, the next command
        /// follows at once.
        /// </summary>
        public static Action<ICommand, Action> ClientCommandAnswer;
        public static Action<ICommand> OnCommandExecute;
        public static Action<ICommand> OnCommandCanNotExecute;

        public Action<State> OnStateCreate;
        public Action<State> OnStateBeforeExecute;
        public Action<State> OnStateAfterExecute;
        public Action<State> OnStateStart;
        public Action<State> OnStateSet;
        public Action<object> OnHistoryAdd;
        
        private AILogic _aiLogic = null;

        /// <summary>
        /// Returning false drops the command without raising OnCommandCanNotExecute or calling
        /// OnClientAnswer, so that call does not advance the rest of the queue.
        /// </summary>
        public Func<ICommand, bool> CanExecuteCommand;

        public Player CurrentPlayer { get; set; }

        public State CurrentState { get; set; }

        public Player Player = new Player();
        public Player AIPlayer = new Player();
        public List<Player> Players = new List<Player>();

        public bool IsRunning = false;
        public bool IsPaused = false;

        // history list
        public List<object> History = new List<object>();

        // commands queue
        public List<ICommand> Commands = new List<ICommand>();
        /// <summary>
        /// Static, so it is shared by every GameLogic instance; it is set while a command is
        /// between execution and its client answer.
        /// </summary>
        public static ICommand CurrentCommand;

        public ICommand NextCommand => Commands.IsNullOrEmpty() ? null : Commands[0];

        /// <summary>
        /// Filled by SetNextState; ForceExecute takes at most one state per pass, and only once the
        /// current state's IsRunning is false.
        /// </summary>
        private Queue<State> _statesQueue = new Queue<State>();

        public void Init()
        {
            MapLogic.Map = SM.Game?.Map;

            Player = new Player { AI = false, Name = "User" };
            AIPlayer = new Player { AI = true, Name = "AI" };

            Players.Add(Player);
            Players.Add(AIPlayer);

            _aiLogic = new AILogic(this);

            // Without a map the game is on the campaign layer: quests are not subscribed, and the
            // campaign state is set instead of the map round.
            if (SM.Game.Map == null)
            {
                SetCampaignState();
                return;
            }

            SM.Game.Quests.ForEach(goal => {
                goal.Subscribe();
            });
            SetMapState();
        }

        public void SetCampaignState()
        {
            SetState(new CampaignState());
        }

        public void SetMapState()
        {
            SetState(new GameRoundState(Players));
        }

        /// <summary>
        /// A null state clears CurrentState and raises no events. IsExecuted is reset even when the
        /// same object is set again, so ForceExecute will run it once more. OnHistoryAdd and
        /// OnStateStart fire only the first time a state object enters History, so a state reused
        /// through SetNextState(Type) gets OnStateSet but not OnStateStart.
        /// </summary>
        private void SetState(State newState)
        {
            if (newState == null)
            {
                CurrentState = newState;
                return;
            }

            newState.IsExecuted = false;
            if (CurrentState != newState)
            {
                CurrentState = newState;
                OnStateSet?.Invoke(CurrentState);
                if (!History.Contains(CurrentState))
                {
                    History.Add(CurrentState);
                    OnHistoryAdd?.Invoke(CurrentState);
                    OnStateStart?.Invoke(CurrentState);
                }
            }
            Debug.Log("State set:" + CurrentState);
        }

        private void ExecuteCommand(ICommand command)
        {
            if (SM.Game == null)
                return;

            // Compared with false so that a null hook, which yields null, lets the command
            // through.
            if (CanExecuteCommand?.Invoke(command) == false)
                return;

            // A refused command still goes through OnClientAnswer, so the pump moves on to the
            // next queued command.
            if (command == null || !command.CanExecute())
            {
                OnCommandCanNotExecute?.Invoke(command);
                Debug.Log("WARNING: Command can't be executed:" + command);
                OnClientAnswer();
                return;
            }

            CurrentCommand = command;
            IsRunning = true;
            History.Add(command);
            OnHistoryAdd?.Invoke(CurrentState);
            // Views follow the queue through these messages: once before and once after the
            // command runs.
            MessageHub.Publish(new LogicCommandMessage(command, false));
            command.Execute();
            var logMessage = "Command executed:" + command;
            Debug.Log(logMessage);
            GameLogManager.AddLog(logMessage, false);
            OnCommandExecute?.Invoke(command);
            MessageHub.Publish(new LogicCommandMessage(command, true));

            if (ClientCommandAnswer == null)
                OnClientAnswer();
            else
                ClientCommandAnswer.Invoke(command, OnClientAnswer);
        }

        /// <summary>
        /// Ends the current command and re-enters Execute; with synchronous answers, each command's
        /// completion starts the next one from inside the same call stack.
        /// </summary>
        private void OnClientAnswer()
        {
            CurrentCommand = null;
            IsRunning = false;
            Execute();
        }

        /// <summary>
        /// Walks History from the newest entry and queues the most recent state whose exact runtime
        /// type matches; subclasses do not match. For History [round A, command, battle B, round C]
        /// and GameRoundState this picks C. With no match, a new GameRoundState for Players is
        /// queued.
        /// </summary>
        public void SetNextState(Type stateType)
        {
            for (int i = History.Count - 1; i >= 0; i--)
            {
                if (History[i].GetType() == stateType)
                {
                    SetNextState(History[i] as State);
                    return;
                }
            }
            SetNextState(new GameRoundState(Players));
        }

        /// <summary>
        /// Unlike Execute, runs a pass even while IsPaused is set.
        /// </summary>
        public void Step()
        {
            ForceExecute();
        }

        public void Execute()
        {
            if (IsPaused)
                return;

            ForceExecute();
        }

        private void ForceExecute()
        {
            if (IsRunning)
                return;

            // execute commands in queue
            if (Commands.Count > 0)
            {
                var command = Commands.Dequeue();
                ExecuteCommand(command);
            }

            // wait until state is ready
            if (CurrentState != null && CurrentState.IsRunning)
                return;

            // set current state
            if (_statesQueue.Count > 0)
            {
                SetState(_statesQueue.Dequeue());
            }

            // execute state
            if (CurrentState != null && !CurrentState.IsExecuted)
            {
                OnStateBeforeExecute?.Invoke(CurrentState);
                CurrentState?.Execute();
                OnStateAfterExecute?.Invoke(CurrentState);
            }
        }

        public void SetNextState(State state)
        {
            _statesQueue.Enqueue(state);
        }

        /// <summary>
        /// The insert helpers only place commands; unlike AddCommand, they never start a pass.
        /// </summary>
        public void AddAfterCommand(ICommand command, ICommand afterCommand)
        {
            if (command == null)
                return;
            Commands.InsertAfter(command, afterCommand);
        }

        public void AddAfterCommand(List<ICommand> commands, ICommand afterCommand)
        {
            if (commands.IsNullOrEmpty())
                return;
            Commands.InsertAfter(commands, afterCommand);
        }

        public void AddBeforeCommand(ICommand command, ICommand beforeCommand)
        {
            if (command == null)
                return;
            Commands.InsertBefore(command, beforeCommand);
        }

        public void AddBeforeCommand(List<ICommand> commands, ICommand beforeCommand)
        {
            if (commands.IsNullOrEmpty())
                return;
            Commands.InsertBefore(commands, beforeCommand);
        }

        public void AddCommandFirst(ICommand command)
        {
            if (command == null)
                return;
            Commands.InsertFist(command);
        }

        /// <summary>
        /// Starts a pass only when nothing is running and this is the only queued command;
        /// otherwise the running chain reaches it through OnClientAnswer. Example: with an empty
        /// queue and nothing running, the count becomes 1 and the command executes now. A second
        /// add while the first still waits on its client answer just queues.
        /// </summary>
        public void AddCommand(ICommand command)
        {
            if (command == null)
                return;
            Commands.Enqueue(command);

            // execute command right away
            if (!IsRunning && Commands.Count == 1)
                Execute();
        }

        public void AddCommands(List<ICommand> commands)
        {
            if (commands.IsNullOrEmpty())
                return;
            foreach (var command in commands)
            {
                AddCommand(command);
            }
        }

        public void ClearCommandsQueue()
        {
            Commands.Clear();
        }

        public bool CanAddUserCommand()
        {
            return Commands.Count == 0;
        }

        public bool IsEncounter()
        {
            return CurrentState is CardBattleState;
        }

        public bool IsPlayerTurn()
        {
            return CurrentState is PlayerTurnState;
        }

        public void ClearStateQueue()
        {
            _statesQueue.Clear();
        }

        /// <summary>
        /// Resets the queues and flags only; CurrentState, History and Players are kept.
        /// </summary>
        public void Clear()
        {
            CurrentCommand = null;
            IsRunning = false;
            IsPaused = false;
            ClearCommandsQueue();
            ClearStateQueue();
        }
    }

    public static class GameLogicExtensions
    {
        /// <summary>
        /// Returns nextCommand, or the receiver when nextCommand is null, so calls chain as
        /// a.Append(b).Append(c); the list overload returns the list's last command in the same
        /// way.
        /// </summary>
        public static ICommand Append(this ICommand command, ICommand nextCommand)
        {
            if (nextCommand == null)
                return command;
            SM.GameLogic.AddAfterCommand(nextCommand, command);
            return nextCommand;
        }

        public static ICommand Append(this ICommand command, List<ICommand> commands)
        {
            if (commands.IsNullOrEmpty())
                return command;
            SM.GameLogic.AddAfterCommand(commands, command);
            return commands[commands.Count - 1];
        }
    }

}
