/*
 * Makes a location the encounter's active location and queues the commands from its start
 * abilities after this one. A location whose type has no location entity leaves EntityType null,
 * which CanExecute rejects.
 */
using LogicEngine;

namespace Cards
{
    public class SpawnLocationCommand : ICommand
    {
        public LocationEntityType EntityType;

        public Location Location;

        public override string ToString()
        {
            return $"{Location} is active";
        }

        public SpawnLocationCommand(Location location)
        {
            if (location.Type?.EncounterEntity is LocationEntityType locationEntityType)
            {
                EntityType = locationEntityType;
                Location = location;
            }
        }

        public override void Execute()
        {
            CardBattleState.instance.ActiveLocation = EntityType;

            // DM.Randomize gets the location ID before the abilities build their commands; unlike
            // SpawnEnemyCommand, it is not called again afterward.
            DM.Randomize(Location.ID.ToString());
            foreach (var ability in EntityType.StartAbilities)
            {
                // Abilities receive only the type, with no entity instance.
                var commands = ability.GetCommands(EntityType, null);
                SM.GameLogic.AddAfterCommand(commands, this);
            }
        }

        public override bool CanExecute()
        {
            return SM.GameLogic.IsEncounter() && EntityType != null;
        }
    }
}
