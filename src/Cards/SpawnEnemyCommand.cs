/*
 * Brings an enemy or a location entity into the encounter, or moves the creature to the reserve
 * when three or more enemies are already present. A spawned entity is added to the enemy list, and
 * the commands from its start abilities are queued after this one; an enemy also chooses its
 * attack and gets an attack preparation queued. DM.Randomize is given the entity's ID before its
 * start abilities build their commands.
 */
using LogicEngine;
using System;
using System.Collections.Generic;

namespace Cards
{
    public class SpawnEnemyCommand : ICommand
    {
        public Creature Creature;
        public EncounterEntity EncounterEntity;
        public bool Reserve;

        public static Action<EncounterEntityType> EntityAdded;
        public override string ToString()
        {
            // ToString reads the live enemy count, so its wording depends on when it is called,
            // not on whether this command went to the reserve.
            if (CardBattleState.instance.Enemies.Count >= 3)
            {
                return $"{EncounterEntity} added to reserve";
            }
            return $"{EncounterEntity} is spawned";
        }

        public SpawnEnemyCommand(Creature creature)
        {
            Creature = creature;
            // A creature whose type has no encounter entity leaves EncounterEntity null; below the
            // cap Execute then does nothing.
            if (creature.Type?.EncounterEntity != null)
            {
                EncounterEntity = new Enemy(creature);
            }
        }

        public SpawnEnemyCommand(EncounterEntityType entity)
        {
            EncounterEntity = new Enemy(entity);
        }

        public SpawnEnemyCommand(Location location)
        {
            EncounterEntity = new LocationEntity(location);
        }

        public override void Execute()
        {
            if (CardBattleState.instance.Enemies.Count >= 3)
            {
                // The reserve stores the Creature, which is null for commands built from an entity
                // type or a location; those are not kept in it.
                if (Creature != null)
                    CardBattleState.instance.EnemySupport.Add(Creature);
                Reserve = true;
            }
            else if (EncounterEntity != null)
            {
                CardBattleState.instance.Enemies.Add(EncounterEntity);
                // TotalEnemyCount grows only for entities placed on the field, not for reserve
                // additions.
                CardBattleState.instance.TotalEnemyCount++;
                if (EncounterEntity is Enemy enemy)
                {
                    enemy.ChooseAttack();
                    DM.Randomize(enemy.Creature.ID.ToString());
                }
                else if (EncounterEntity is LocationEntity location)
                {
                    DM.Randomize(location.Location.ID.ToString());
                }

                EntityAdded?.Invoke(EncounterEntity.Type);
                foreach (var ability in EncounterEntity.Type.StartAbilities)
                {
                    List<ICommand> commands = ability.GetCommands(EncounterEntity.Type, EncounterEntity);
                    foreach (var command in commands)
                    {
                        // Environmental effects spawned by start abilities are recorded on the
                        // entity as well as queued.
                        if (command is SpawnEnviromentalEffectCommand spawnEnviromentalEffectCommand)
                        {
                            EncounterEntity.EnviromentalEffects.Add(spawnEnviromentalEffectCommand.EffectType);
                        }
                    }
                    SM.GameLogic.AddAfterCommand(commands, this);
                }
                DM.Randomize("");

                // Only Enemy entities prepare an attack; location entities do not.
                if (EncounterEntity is Enemy)
                    SM.GameLogic.AddCommand(new PrepareAttackCommand(EncounterEntity));
            }
        }

        public override bool CanExecute()
        {
            // Outside an encounter the command does nothing.
            return SM.GameLogic.IsEncounter();
        }
    }
}
