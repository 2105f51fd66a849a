/*
 * Defines a command whose Execute does nothing and whose CanExecute always returns true.
 */
using UnityEngine;
using UnityEngine.Assertions;

namespace LogicEngine
{
    public class ChaosBurstCommand : ICommand
    {
        public override void Execute()
        {
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}
