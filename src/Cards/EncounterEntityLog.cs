/*
 * Records one encounter participant's history as a list of commands and derives summaries from it.
 * A constructor fixes the Owner and may seed the first spawn command, and Add appends later
 * commands. MagicScore, Items, Essences, DrivingForces and DeathType are recomputed from Commands
 * on every read by filtering for specific command types. A retreat command is kept apart from
 * Commands and feeds none of these summaries.
 */
using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using UnityEngine;

namespace Cards
{
    [System.Serializable]
    public class EncounterEntityLog
    {
        public object Owner = null;
        public List<ICommand> Commands = new List<ICommand>();
        public ICommand Retreat = null;

        public override string ToString()
        {
            return $"Log entry - {Owner}";
        }

        public int MagicScore => GetMagicScore();
        public List<DrivingForceValue> DrivingForces => GetDrivingForces();
        public List<EssenceValue> Essences => GetEssences();
        public List<clItem> Items => GetLootItems();
        /// <summary>
        /// Null when no death command has been logged; otherwise taken from the first one found.
        /// </summary>
        public DeathType DeathType => DeathCommand?.DeathType;

        private EncounterDeathCommand DeathCommand =>
            Commands.Find(command => command is EncounterDeathCommand) as EncounterDeathCommand;

        public EncounterEntityLog(SpawnEnemyCommand spawnEnemyCommand)
        {
            Owner = spawnEnemyCommand.EncounterEntity;
            Commands.Add(spawnEnemyCommand);
        }

        public EncounterEntityLog(SpawnLocationCommand spawnLocationCommand)
        {
            Owner = spawnLocationCommand.Location;
            Commands.Add(spawnLocationCommand);
        }

        /// <summary>
        /// Starts with no commands; everything comes later through Add.
        /// </summary>
        public EncounterEntityLog(CreatureFamily creatureFamily)
        {
            Owner = creatureFamily;
        }

        public EncounterEntityLog(object owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// Sums only positive changes, so +3, -2 and +5 give 8.
        /// </summary>
        int GetMagicScore()
        {
            return Commands.Where(command => command is ChangeMagicScoreCommand)
                .Cast<ChangeMagicScoreCommand>()
                .Where(command => command.Value > 0)
                .ToList()
                .Sum(command => command.Value);
        }

        /// <summary>
        /// Bulk inventory items come first, then single encounter items, each group in logged
        /// order.
        /// </summary>
        List<clItem> GetLootItems()
        {
            List<clItem> lootItems = new List<clItem>();
            lootItems.AddRange(Commands.Where(command => command is AddItemsToInventoryCommand)
                .Cast<AddItemsToInventoryCommand>()
                .SelectMany(command => command.Items)
                .ToList());

            lootItems.AddRange(Commands.Where(command => command is AddItemToEncounterCommand)
                .Cast<AddItemToEncounterCommand>()
                .Select(command => command.Item)
                .ToList());

            return lootItems;
        }

        List<EssenceValue> GetEssences()
        {
            List<EssenceValue> essences = new List<EssenceValue>();

            essences.AddRange(Commands.Where(command => command is ChangeEssenceCommand)
                .Cast<ChangeEssenceCommand>()
                .Select(command => command.EssenceValue)
                .ToList());

            return essences;
        }

        List<DrivingForceValue> GetDrivingForces()
        {
            List<DrivingForceValue> drivingForces = new List<DrivingForceValue>();

            drivingForces.AddRange(
                Commands.Where(command => command is ChangeDrivingForceCommand)
                    .Cast<ChangeDrivingForceCommand>()
                    .Select(command => command.DrivingForceValue)
                    .ToList()
            );

            return drivingForces;
        }

        public void Add(ICommand command)
        {
            Commands.Add(command);
        }

        /// <summary>
        /// Replaces any earlier retreat command and does not append to Commands.
        /// </summary>
        public void SetRetreat(ICommand command)
        {
            Retreat = command;
        }
    }
}
