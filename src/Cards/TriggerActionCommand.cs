/*
 * TriggerActionCommand waits for a command of an exact type and runs its action once, when one
 * such command passes the condition; SimpleActionCommand runs an action as an ordinary queued
 * command. The trigger subscribes to GameLogic.OnCommandExecute when executed and unsubscribes
 * after firing.
 */
using LogicEngine;
using System;

namespace Cards
{
    public class TriggerActionCommand : ICommand
    {
        Type CommandType;
        Action Action;
        Func<ICommand, bool> Condition;
        public TriggerActionCommand(Type commandType, Func<ICommand, bool> condition, Action action)
        {
            CommandType = commandType;
            Condition = condition;
            Action = action;
        }

        public override void Execute()
        {
            Subscribe();
        }

        void Subscribe()
        {
            GameLogic.OnCommandExecute += OnCommandExecute;
        }

        void Unsubscribe()
        {
            GameLogic.OnCommandExecute -= OnCommandExecute;
        }

        void OnCommandExecute(ICommand command)
        {
            // Types are compared exactly, so subclasses of CommandType do not match.
            if (command.GetType() == CommandType)
            {
                // A null condition matches every command of the type; until a match the
                // subscription stays in place.
                if (Condition == null || Condition(command))
                {
                    Action?.Invoke();
                    Unsubscribe();
                }
            }
        }

        public override bool CanExecute()
        {
            return true;
        }
    }

    public class SimpleActionCommand : ICommand
    {
        Action Action;
        public SimpleActionCommand(Action action)
        {
            Action = action;
        }

        public override void Execute()
        {
            Action?.Invoke();
        }

        public override bool CanExecute()
        {
            // A null action makes the command unexecutable.
            return Action != null;
        }
    }
}
