/*
 * Runs the phases of a card battle: each BattlePhase subclass reads and changes the current
 * CardBattleState through the static battleState property and queues commands on SM.GameLogic.
 * Most phases end by queuing a NextPhaseCommand after their own commands, so the battle advances
 * only once the queue reaches it. AfterEnemyPhase and AfterPlayerPhase instead queue it from
 * ExecuteLoop once the queue is empty, and PlayerPhase queues none. InitPhase copies the encounter
 * data into the state and spawns the participants. WinPhase, LosePhase and RetreatPhase clear the
 * queue and finish the encounter. Static Action fields let listeners react to round, player-round
 * and modifier events.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using static VALSAFEN.GM;
using Sirenix.Utilities;
using UniRx;
using UnityEngine;

namespace Cards
{
    public abstract class BattlePhase
    {
        /// <summary>
        /// The `as` cast yields null whenever the current logic state is not a CardBattleState;
        /// WinPhase, LosePhase and RetreatPhase test for that before touching it.
        /// </summary>
        public static CardBattleState battleState => SM.GameLogic.CurrentState as CardBattleState;
        
        public override string ToString()
        {
            return "BattlePhase";
        }

        /// <summary>
        /// Empty by default; AfterEnemyPhase and AfterPlayerPhase override it to queue their
        /// NextPhaseCommand only after the command queue has drained.
        /// </summary>
        public virtual void ExecuteLoop()
        {
        }

        public abstract void Execute();
    }

    public class InitPhase : BattlePhase
    {
        public MovingParty Mages;
        public CreatureParty Creatures;
        public Location Location;
        public clBiomeType Biome;
        public List<Danger> Dangers;
        public override string ToString()
        {
            return "InitPhase";
        }

        /// <summary>
        /// Dangers may be null or empty; Execute checks for both before iterating it.
        /// </summary>
        public InitPhase(StartEncounterData data)
        {
            Mages = data.MageParty;
            Creatures = data.CreatureParty;
            Biome = data.Biome;
            Location = data.Location;
            Dangers = data.Dangers;
        }

        /// <summary>
        /// StartEncounter runs first, then mages, location, creatures and dangers are queued for
        /// spawning, environment effects are set, and enemies that can already attack prepare one.
        /// </summary>
        public override void Execute()
        {
            battleState.StartEncounter();
            if (Mages != null)
            {
                battleState.MageParty = Mages;

                // Only members at indexes 0–2 are spawned; the rest go to FriendSupport. With five
                // members, three SpawnMageCommands are queued and two mages become support.
                int i = 0;
                foreach (var mage in Mages.Members)
                {
                    if (i < 3)
                    {
                        SM.GameLogic.AddCommand(new SpawnMageCommand(mage, -1));
                    }
                    else
                    {
                        battleState.FriendSupport.Add(mage);
                    }

                    i++;
                }
            }

            if (Location != null)
            {
                // A location whose encounter entity is a LocationEntityType spawns as a location;
                // any other location spawns as an enemy.
                if (Location.Type.EncounterEntity is LocationEntityType)
                {
                    SM.GameLogic.AddCommand(new SpawnLocationCommand(Location));
                }
                else
                {
                    SM.GameLogic.AddCommand(new SpawnEnemyCommand(Location));
                }

                if (!Location.Inventory.Items.IsNullOrEmpty())
                {
                    SM.GameLogic.AddCommand(new AddItemsToInventoryCommand(battleState.Inventory, Location.Inventory.Items, Location));
                    // The list is replaced after queuing the transfer, so a later encounter with
                    // this location finds it empty and queues no second transfer.
                    Location.Inventory.Items = new clList<clItem>();
                }
            }

            if (Creatures != null)
            {
                battleState.CreatureParty = Creatures;

                // The main creature is spawned first; the other members are shuffled, so their
                // spawn order changes from one encounter to the next.
                Creature mainCreature = battleState.CreatureParty.GetMainCreature();
                SM.GameLogic.AddCommand(new SpawnEnemyCommand(mainCreature));
                var members = new List<IPartyMember>(Creatures.Members);
                members.Remove(mainCreature);
                members.Shuffle();
                foreach (IPartyMember member in members)
                {
                    // `as Creature` gives null for a member that is not a Creature.
                    SM.GameLogic.AddCommand(new SpawnEnemyCommand(member as Creature));

                }
                if (!Creatures.Inventory.Items.IsNullOrEmpty())
                {
                    SM.GameLogic.AddCommand(new AddItemsToInventoryCommand(battleState.Inventory, Creatures.Inventory.Items, Creatures));
                    Creatures.Inventory.Items = new clList<clItem>();
                }
            }


            if (!Dangers.IsNullOrEmpty())
            {
                foreach (var danger in Dangers)
                {
                    // One spawn command is queued for each environmental effect trigger of the
                    // danger's type, carrying that trigger's power and count.
                    foreach (EnviromentalEffectTrigger effectTrigger in danger?.Type?.EnvironmentalEffects)
                    {
                        SM.GameLogic.AddCommand(new SpawnEnviromentalEffectCommand(danger?.Type, effectTrigger.EnviromentalEffect, effectTrigger.Power,effectTrigger.Count));
                    }
                }
            }

            battleState.SetEnviromentalEffects();
            // Same selection as ShowAttackPhase: an enemy with no attack that can prepare one
            // chooses an attack, and a PrepareAttackCommand is queued only if ChooseAttack
            // actually set one.
            foreach (BaseEntity baseEntity in battleState.Enemies)
            {
                if (baseEntity is EncounterEntity encounterEntity && encounterEntity.Attack.Value == null && encounterEntity.CanPrepareAttack())
                {
                    encounterEntity.ChooseAttack();
                    if (encounterEntity.Attack.Value !=null)
                    {SM.GameLogic.AddCommand(new PrepareAttackCommand(encounterEntity));
                    }

                    
                }

            }

           // Queued last, so the phase advances only after all spawn and prepare commands ahead of
           // it.
           SM.GameLogic.AddCommand(new NextPhaseCommand());
        }
    }

    public class RoundStartPhase : BattlePhase
    {
        /// <summary>
        /// Raised only when the round counter reaches 1 after its increment, i.e. once per
        /// encounter.
        /// </summary>
        public static Action OnStartEncounter;
        public static Action OnStartRound;

        public override string ToString()
        {
            return "RoundStartPhase";
        }

        public override void Execute()
        {
            // The counter is incremented before the round-1 test, so a counter that starts at 0
            // triggers OnStartEncounter on the first pass.
            battleState.CurrentRound.Value++;
            battleState.PlayedTokensInRound.Clear();

            if (battleState.CurrentRound.Value == 1)
            {
                OnStartEncounter?.Invoke();
            }
            GameLogManager.AddLog(string.Format("ROUND {0}", battleState.CurrentRound.Value), true);

            // Mages get NewTurn before OnStartRound fires and enemies after it, so round-start
            // listeners see refreshed mages but not yet refreshed enemies.
            foreach (Mage mage in battleState.PlayerMages)
            {
                mage.NewTurn();
            }
            OnStartRound?.Invoke();
            foreach (BaseEntity baseEntity in battleState.Enemies)
            {
                baseEntity.NewTurn();
            }


            SM.GameLogic.AddCommand(new NextPhaseCommand());
        }
    }
    
    public class BeforeEnemyPhase : BattlePhase
    {
        public override string ToString()
        {
            return "BeforeEnemyPhase";
        }

        public override void Execute()
        {
            GameLogManager.AddLog("Enemy Phase", true);

            foreach (BaseEntity baseEntity in battleState.Enemies)
            {
                // Each enemy is passed as both arguments, so its own tokens are checked against
                // itself.
                foreach (ICommand checkCommand in TokenLogic.GetCheckCommands(baseEntity, baseEntity))
                {
                    SM.GameLogic.AddCommand(checkCommand);
                }
            }

            SM.GameLogic.AddCommand(new NextPhaseCommand());
        }
    }

    public class EnemyPhase : BattlePhase
    {
        public override string ToString()
        {
            return "EnemyPhase";
        }

        public override void Execute()
        {
            foreach (BaseEntity baseEntity in battleState.Enemies)
            {
                // Only enemies that can prepare attacks and already hold one advance it; the rest
                // are skipped this round.
                if (baseEntity is EncounterEntity encounterEntity && encounterEntity.CanPrepareAttack() && encounterEntity.Attack.Value != null)
                {
                    SM.GameLogic.AddCommand(new ProgressAttackCommand(encounterEntity));
                }
            }

            SM.GameLogic.AddCommand(new NextPhaseCommand());
        }
    }
    
    public class AfterEnemyPhase : BattlePhase
    {
        public override string ToString()
        {
            return "AfterEnemyPhase";
        }

        /// <summary>
        /// Queues expiry commands only; the NextPhaseCommand comes from ExecuteLoop.
        /// </summary>
        public override void Execute()
        {
            foreach (BaseEntity baseEntity in battleState.Enemies)
            {
                foreach (ICommand checkCommand in TokenLogic.GetExpireCommands(baseEntity, baseEntity))
                {
                    SM.GameLogic.AddCommand(checkCommand);
                }
            }
        }

        public override void ExecuteLoop()
        {
            // Waiting for an empty queue means every expiry command, and anything those commands
            // queue, has run before the phase advances.
            if (SM.GameLogic.Commands.Count == 0)
            {
                SM.GameLogic.AddCommand(new NextPhaseCommand());
            }
        }
    }

    public class ShowAttackPhase: BattlePhase
    {
        public override string ToString()
        {
            return "ShowAttackPhase";
        }

        /// <summary>
        /// Picks attacks for enemies that have none, so players see the coming attacks before their
        /// own phase.
        /// </summary>
        public override void Execute()
        {
            foreach (BaseEntity encounter in battleState.Enemies)
            {
                if (encounter is EncounterEntity encounterEntity && encounterEntity.Attack.Value == null && encounterEntity.CanPrepareAttack())
                {
                    encounterEntity.ChooseAttack();
                    if (encounterEntity.Attack.Value !=null)
                    {
                        SM.GameLogic.AddCommand(new PrepareAttackCommand(encounterEntity));
                    }
                }
            }

            SM.GameLogic.AddCommand(new NextPhaseCommand());
        }
    }
    
    public class BeforePlayerPhase : BattlePhase
    {
        public static Action OnPlayerRound;
        public override string ToString()
        {
            return "BeforePlayerPhase";
        }

        public override void Execute()
        {
            // Listeners are notified directly, before the NextPhaseCommand is queued.
            OnPlayerRound?.Invoke();

            SM.GameLogic.AddCommand(new NextPhaseCommand());
        }
    }
    
    public class PlayerPhase : BattlePhase
    {
        public override string ToString()
        {
            return "PlayerPhase";
        }

        public override void Execute()
        {
            foreach (Mage member in battleState.PlayerMages)
            {
                foreach (ICommand checkCommand in TokenLogic.GetCheckCommands(member, member))
                {
                    SM.GameLogic.AddCommand(checkCommand);
                }
            }

            // No NextPhaseCommand is queued here, so the battle stays in this phase until
            // something else advances it.
            battleState.CanUseAlchemy.Value = true;
        }
    }
    
    public class AfterPlayerPhase : BattlePhase
    {
        public override string ToString()
        {
            return "AfterPlayerPhase";
        }

        public override void Execute()
        {
            foreach (Mage member in battleState.PlayerMages)
            {
                // A charmed mage's CharmedMageCommand is queued before its expiry commands, so it
                // runs even if the charm token expires this round.
                if (member.GetTokenSystem.FindToken(GameData.ConditionTokens_Obj.Charm) != null)
                {
                    SM.GameLogic.AddCommand(new CharmedMageCommand(member));
                }
                foreach (ICommand checkCommand in TokenLogic.GetExpireCommands(member, member))
                {
                    SM.GameLogic.AddCommand(checkCommand);
                }
            }
        }

        public override void ExecuteLoop()
        {
            if (SM.GameLogic.Commands.Count == 0)
            {
                SM.GameLogic.AddCommand(new NextPhaseCommand());
            }
        }
    }
    
    public class BeforeEnvironmentPhase : BattlePhase
    {
        public override string ToString()
        {
            return "BeforeEnvironmentPhase";
        }

        public override void Execute()
        {
            // Commands are gathered locally and queued in one AddCommands call, with the
            // NextPhaseCommand last.
            List<ICommand> commands = new List<ICommand>();


            // Iterating backwards keeps RemoveAt from shifting unvisited entries and empties the
            // list; items are queued in reverse order, e.g. [A, B, C] gives UseItem C, B, A.
            for (int i = battleState.ItemsToUse.Count - 1; i >= 0; i--)
            {
                 commands.Add(new UseItemCommand(battleState.ItemsToUse[i]));
                 battleState.ItemsToUse.RemoveAt(i);
            }

            foreach (EnviromentalEffect environmentEffect in CardBattleState.instance.Effects)
            {
                // Environmental conditions fire here, not in EnvironmentPhase, when Count equals
                // Power; e.g. Power 3 and Count 3 fires and resets Count to 0, while Count 2 does
                // nothing.
                if(environmentEffect is EnviromentalCondition effect && effect.Count.Value == effect.Power.Value)
                {
                    effect.Count.Value = 0;
                    // Wrapping the notification in a command makes listeners hear about the
                    // trigger only when the queue reaches it, just before the effect's ability
                    // commands.
                    commands.Add(new SimpleActionCommand(() =>
                    {
                        EnvironmentPhase.OnModifierTrigger?.Invoke(environmentEffect);
                    }));
                    commands.AddRange(environmentEffect.GetAbilityCommands());
                }

            }

            commands.Add(new NextPhaseCommand());
            SM.GameLogic.AddCommands(commands);
        }
    }
    
    public class EnvironmentPhase : BattlePhase
    {
        /// <summary>
        /// Raised with the triggering effect, from both this phase and BeforeEnvironmentPhase.
        /// </summary>
        public static Action<object> OnModifierTrigger;
        public override string ToString()
        {
            return "EnvironmentPhase";
        }

        public override void Execute()
        {
            OnEnvironmentRound();

            SM.GameLogic.AddCommand(new NextPhaseCommand());
        }

        public void OnEnvironmentRound()
        {
            // The commands of all effects are collected in order and queued together, ahead of the
            // NextPhaseCommand that Execute adds afterwards.
            List<ICommand> commands = new List<ICommand>();
            foreach (EnviromentalEffect environmentEffect in CardBattleState.instance.Effects)
            {
                // Conditions are handled by BeforeEnvironmentPhase and skipped here.
                if(environmentEffect is EnviromentalCondition){
                    continue;
                }

                List<ICommand> gameCommands = new List<ICommand>();
                // Effects with abilities fire every Period rounds: with Period 3, Count goes 1, 2,
                // then 3, which fires and resets it to 0. On rounds that do not fire, gameCommands
                // stays empty.
                if (environmentEffect.Type.Abilities.Count > 0)
                {
                    environmentEffect.Count.Value++;
                    if (environmentEffect.Count.Value >= environmentEffect.Type.Period)
                    {
                        environmentEffect.Count.Value = 0;
                        commands.Add(new SimpleActionCommand(() =>
                        {
                            OnModifierTrigger?.Invoke(environmentEffect);
                        }));
                        gameCommands = environmentEffect.GetAbilityCommands();
                    }
                }
                else if (environmentEffect.Type.TokenType != null)
                {
                    commands.Add(new SimpleActionCommand(() =>
                    {
                        OnModifierTrigger?.Invoke(environmentEffect);
                    }));
                    gameCommands = environmentEffect.GetTokenCommands();
                    commands.Add(new ChooseEffectTargetCommand(environmentEffect, CardBattleState.instance.GetCommandsTargets(gameCommands, environmentEffect)));
                }

                commands.AddRange(gameCommands);
            }

            SM.GameLogic.AddCommands(commands);


        }
    }
    
    public class RoundEndPhase : BattlePhase
    {
        public override string ToString()
        {
            return "RoundEndPhase";
        }

        public override void Execute()
        {
            foreach (Mage mage in battleState.PlayerMages)
            {
                // Every mage and enemy counts one more round spent in the encounter.
                mage.RoundsInEncounter++;
            }

            foreach (BaseEntity baseEntity in battleState.Enemies)
            {
                baseEntity.RoundsInEncounter++;
            }

            SM.GameLogic.AddCommand(new NextPhaseCommand());
        }
    }
    
    public class WinPhase : BattlePhase
    {
        public override string ToString()
        {
            return "WinPhase";
        }

        public override void Execute()
        {
            if (battleState == null)
            {
                return;
            }
            // Pending commands are dropped first, so nothing left over from the battle runs after
            // the win handling below.
            SM.GameLogic.ClearCommandsQueue();
            if (battleState.CreatureParty != null && !battleState.CreatureParty.IsDestroyed)
            {
                // The fear duration is the highest FearValue among Creature members, 0 if none is
                // positive; e.g. values 2, 5 and 3 give 5.
                int fearValue = 0;
                foreach (IPartyMember member in battleState.CreatureParty.Members)
                {
                    if (member is Creature creature && creature.Type.FearValue > fearValue)
                    {
                        fearValue = creature.Type.FearValue;
                    }
                }
                battleState.CreatureParty.BehaviourController.SetOverrideBehaviour(new OverrideBehaviour()
                {
                    Behaviour = eMoveBehaviour.Fear,
                    Duration = fearValue
                });
            }
            foreach (Mage member in battleState.PlayerMages)
            {
                // Every player mage gets the win mood change.
                SM.GameLogic.AddCommand(new ChangeMoodCommand(member.Character, CONST.WIN_ENCOUNTER_MOOD, "winning over strong opponent"));
            }
            

            if (battleState.ActiveLocation != null)
            {
                // The active location's commands are queued before the state's location is
                // destroyed.
                SM.GameLogic.AddCommands(battleState.ActiveLocation.GetCommands(battleState.Location));
                battleState.Location?.DestroyLocation();
            }

            // Loot and characters are granted before FinishEncounter, which is called last.
            battleState.PartyGetsBonusLoot();
            battleState.PartyGetsCharacters();
            battleState.FinishEncounter();
            Debug.Log("WIN");
        }
    }

    public class LosePhase : BattlePhase
    {
        public override string ToString()
        {
            return "LosePhase";
        }

        public override void Execute()
        {
            if (battleState == null)
            {
                return;
            }

            SM.GameLogic.ClearCommandsQueue();
            // A surviving creature party that is not in Protection behaviour turns alert at its
            // own coordinate.
            if (battleState.CreatureParty != null && !battleState.CreatureParty.IsDestroyed && battleState.CreatureParty.BehaviourController.MoveBehaviourType != eMoveBehaviour.Protection)
            {
                battleState.CreatureParty.BehaviourController.SetAlertBehaviour(battleState.CreatureParty.Coord);
            }
            // Move points are raised to at least RETREAT_MOVE_POINTS and never lowered: a party
            // already above it keeps its own value.
            if (battleState.MageParty.MovePointsLeft < CONST.RETREAT_MOVE_POINTS)
            {
                battleState.MageParty.MovePointsLeft = CONST.RETREAT_MOVE_POINTS;
            }



            battleState.FinishEncounter();
            Debug.Log("LOSE");
        }
    }

    public class RetreatPhase : BattlePhase
    {
        public override string ToString()
        {
            return "RetreatPhase";
        }

        /// <summary>
        /// Same steps as LosePhase, differing only in the log message.
        /// </summary>
        public override void Execute()
        {
            if (battleState == null)
            {
                return;
            }

            SM.GameLogic.ClearCommandsQueue();
            if (battleState.CreatureParty != null && !battleState.CreatureParty.IsDestroyed && battleState.CreatureParty.BehaviourController.MoveBehaviourType != eMoveBehaviour.Protection)
            {
                battleState.CreatureParty.BehaviourController.SetAlertBehaviour(battleState.CreatureParty.Coord);
            }
            if (battleState.MageParty.MovePointsLeft < CONST.RETREAT_MOVE_POINTS)
            {
                battleState.MageParty.MovePointsLeft = CONST.RETREAT_MOVE_POINTS;
            }



            battleState.FinishEncounter();
            Debug.Log("RETREAT");
        }
    }
    
    
}
