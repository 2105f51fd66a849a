/*
 * Keeps a per-battle record of executed game commands, grouped by the entity each command belongs
 * to. Start subscribes the component to GameLogic.OnCommandExecute and to the event manager's
 * state-start event, and OnDestroy unsubscribes both. Each command is routed by its exact runtime
 * type to a static handler that reaches the component through the static instance field. Spawn
 * commands open new entity logs, inventory commands can open one for a source that has none, and
 * the other handlers append to the log whose Owner matches the command, dropping the command when
 * no log matches. Entering a CardBattleState clears every log.
 */
using LogicEngine;
using VALSAFEN;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cards
{
    public class EncounterLogger : MonoBehaviour
    {
        /// <summary>
        /// Lookup uses command.GetType(), so only these exact types are dispatched and subclasses
        /// of them are ignored. The handlers are static and use instance, so a listed command that
        /// executes before Start has run would hit a null instance.
        /// </summary>
        Dictionary<Type, Action<ICommand>> CommandReactions = new Dictionary<Type, Action<ICommand>>()
        {
            { typeof(SpawnLocationCommand), OnSpawn },
            { typeof(SpawnEnemyCommand), OnSpawn },
            { typeof(NextStateCommand), OnStateChange },
            { typeof(EncounterDeathCommand), OnDeath },
            { typeof(RetreatEntityCommand), OnRetreat },
            { typeof(AddItemToInventoryCommand), OnAddItem },
            { typeof(AddItemsToInventoryCommand), OnAddItems },
            { typeof(ChangeEssenceCommand), OnChangeEssence },
            { typeof(ChangeDrivingForceCommand), OnChangeDrivingForce },
            { typeof(ChangeMagicScoreCommand), OnChangeMagicScore },
        };

        /// <summary>
        /// Spawns add logs without checking for an existing owner, so one owner can have two logs,
        /// and GetLogByOwner then always returns the first.
        /// </summary>
        public List<EncounterEntityLog> EntityLogs = new List<EncounterEntityLog>();

        /// <summary>
        /// Assigned in Start; if several loggers start, the last one to start receives every static
        /// handler's writes.
        /// </summary>
        public static EncounterLogger instance;

        #region Static Reactions

        static void OnSpawn(ICommand command)
        {
            var spawnLocationCommand = command as SpawnLocationCommand;
            if (spawnLocationCommand != null)
            {
                EncounterEntityLog log;
                // A spawn with an EntityType is logged under that type, cast to object to pick the
                // object-owner constructor; otherwise the log is built from the command itself.
                if (spawnLocationCommand.EntityType != null)
                {
                    log = new EncounterEntityLog((object)spawnLocationCommand.EntityType);
                }
                else
                {
                    log = new EncounterEntityLog(spawnLocationCommand);
                }

                instance.EntityLogs.Add(log);
                return;
            }

            if (command is SpawnEnemyCommand spawnEnemyCommand)
            {
                var log = new EncounterEntityLog(spawnEnemyCommand);
                instance.EntityLogs.Add(log);
            }
        }

        private void Start()
        {
            instance = this;
            GameLogic.OnCommandExecute += OnCommandExecute;
            GM.EventManager.OnStateStart += OnStateStart;
        }

        /// <summary>
        /// Both this event and a NextStateCommand carrying a CardBattleState clear the logs, so a
        /// new battle starts with an empty list.
        /// </summary>
        void OnStateStart(State state)
        {
            if (state is CardBattleState)
            {
                ClearLog();
            }
        }

        private void OnDestroy()
        {
            GameLogic.OnCommandExecute -= OnCommandExecute;
            GM.EventManager.OnStateStart -= OnStateStart;
        }
        static void OnStateChange(ICommand command)
        {
            // The as-cast cannot yield null here because this handler is registered only for
            // NextStateCommand.
            var state = (command as NextStateCommand).State;

            if (state is CardBattleState)
            {
                instance.ClearLog();
            }
        }
        private void ClearLog()
        {
            EntityLogs.Clear();
        }

        static void OnChangeDrivingForce(ICommand command)
        {
            var cmd = command as ChangeDrivingForceCommand;
            instance.GetLogByOwner(cmd.Source)?.Add(command);
        }

        private EncounterEntityLog GetLogByOwner(object owner)
        {
            // Compares owners with == and returns the first match, or null when no log matches,
            // which the callers treat as "drop the command".
            return EntityLogs.Find(log => log.Owner == owner);
        }

        static void OnChangeEssence(ICommand command)
        {
            var cmd = command as ChangeEssenceCommand;
            instance.GetLogByOwner(cmd.Source)?.Add(command);
        }

        static void OnChangeMagicScore(ICommand command)
        {
            var cmd = command as ChangeMagicScoreCommand;
            instance.GetLogByOwner(cmd.Source)?.Add(command);
        }

        static void OnAddItems(ICommand command)
        {
            var cmd = command as AddItemsToInventoryCommand;
            // Item grants from a CreatureFamily or LocationEntityType that was never spawned still
            // get a log, created on the first grant, so later commands from that source are also
            // recorded.
            if (cmd.Source is CreatureFamily cf)
            {
                if (instance.GetLogByOwner(cf) == null)
                {
                    var log = new EncounterEntityLog(cf);
                    instance.EntityLogs.Add(log);
                }
            }
            else if (cmd.Source is LocationEntityType let && instance.GetLogByOwner(let) == null)
            {
                var log = new EncounterEntityLog((object)let);
                instance.EntityLogs.Add(log);
            }

            instance.GetLogByOwner(cmd.Source)?.Add(command);
        }

        static void OnAddItem(ICommand command)
        {
            var cmd = command as AddItemToInventoryCommand;

            // Unlike the batch handler, only a CreatureFamily source gets a new log here; other
            // sources without a log lose the command.
            if (cmd.Source is CreatureFamily cf && instance.GetLogByOwner(cf) == null)
            {
                var log = new EncounterEntityLog(cf);
                instance.EntityLogs.Add(log);
            }

            instance.GetLogByOwner(cmd.Source)?.Add(command);
        }

        static void OnRetreat(ICommand command)
        {
            var cmd = command as RetreatEntityCommand;
            // Matches on the command's Owner rather than Source; the retreat is marked first, then
            // the command is appended to the same log.
            var log = instance.GetLogByOwner(cmd.Owner);

            log?.SetRetreat(command);

            if (log == null)
            {
                return;
            }

            log.Add(command);
        }

        static void OnDeath(ICommand command)
        {
            var cmd = command as EncounterDeathCommand;
            instance.GetLogByOwner(cmd.Source)?.Add(command);
        }
        #endregion

        public void OnCommandExecute(ICommand command)
        {
            if (CommandReactions.ContainsKey(command.GetType()))
            {
                CommandReactions[command.GetType()](command);
            }
        }

        public List<EncounterEntityLog> GetResultEntities()
        {
            // Keeps logs whose owner died or retreated, plus any log whose owner is a
            // LocationEntity or is not an EncounterEntity. An EncounterEntity that neither died
            // nor retreated is left out; a CreatureFamily log is always kept.
            return EntityLogs.FindAll(log => log.DeathType != null || log.Retreat != null || log.Owner is LocationEntity || !(log.Owner is EncounterEntity));
        }
    }
}
