/*
 * Runs the daily weather roll across the map. Every danger on every hex is checked for effects
 * flagged DailyTrigger, and each such effect rolls its TriggerChance. Each success is recorded in
 * TriggeredEffects and queues that effect's commands.
 */
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
    public class DangerTriggerCommand : ICommand
    {
        /// <summary>
        /// Starts empty per instance and is appended on every success, so repeated Execute calls on
        /// one instance accumulate entries.
        /// </summary>
        public List<TriggeredHexEffectData> TriggeredEffects = new List<TriggeredHexEffectData>();

        public override string ToString()
        {
            return $"COMMAND: Weather effects";
        }

        public override void Execute()
        {
            // Flattens the danger lists of every hex coordinate into one sequence.
            var dangers = SM.Game.Map._coordsData.Values.SelectMany(data => data.Dangers);
            foreach (var danger in dangers)
            {
                foreach (var effect in danger.Type.HexEffects)
                {
                    if (effect.DailyTrigger && DM.RollChance(effect.TriggerChance))
                    {
                        TriggerEffect(danger, effect);
                    }
                }
            }
        }

        public override bool CanExecute()
        {
            return true;
        }

        private void TriggerEffect(Danger danger, HexEffectType effect)
        {
            TriggeredEffects.Add(new TriggeredHexEffectData(danger.Coord, effect));
            // Commands are built from the danger itself, so effects can use its coordinate and
            // type.
            SM.GameLogic.AddCommands(effect.GetCommands(danger));
        }
    }
}
