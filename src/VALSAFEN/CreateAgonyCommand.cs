/*
 * Executing this command adds a new area generator to the current game map.
 */
using LogicEngine;

namespace VALSAFEN
{
    public class CreateAgonyCommand : LogicEngine.ICommand
    {
        public override void Execute()
        {
            AgonyGenerator generator = new LogicEngine.AgonyGenerator();
            // The four numbers are passed to Init unchanged. Their meaning is defined by
            // AgonyGenerator.
            generator.Init(117, 129, 174, 168);
            SM.Game.Map.AreaGenerators.Add(generator);
        }

        /// <summary>
        /// This command can always be executed, whatever the game state.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }
    }
}
