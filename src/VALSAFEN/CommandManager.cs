/*
 * Runs commands and undoes the most recently stored one. Execute only runs the command. UnExecute
 * reverses the last item in Commands and removes it, so Commands is the list that undo draws from.
 */
using System.Collections.Generic;

namespace VALSAFEN
{
    public class CommandManager
    {
        public List<Command> Commands = new List<Command>();

        public CommandManager()
        {

        }

        public void Execute(Command command)
        {
            command.Execute();
        }

        /// <summary>
        /// Needs Commands to be non-empty. On an empty list the index Count - 1 is -1, and the
        /// lookup throws ArgumentOutOfRangeException.
        /// </summary>
        public void UnExecute()
        {
            var command = Commands[Commands.Count - 1];
            command.UnExecute();
            Commands.Remove(command);
        }
    }
}
