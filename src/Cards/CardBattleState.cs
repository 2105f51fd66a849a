/*
 * Holds the state of one card encounter within the LogicEngine state machine. It tracks which
 * entities stand on each side, the active modifiers and environmental effects, the round and spell
 * counters, and a repeating cycle of battle phases. The encounter constructor picks one of two
 * phase orders depending on whether the mage party keeps initiative, and subscribes to the round
 * and spell counters. Execute runs an InitPhase on first use and then drives the current phase's
 * loop, while SetPhase and NextPhase step through EncounterOrder. End-of-encounter work such as
 * clearing tokens, removing modifiers, loot and new characters is queued as commands on
 * SM.GameLogic rather than done inline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeInspektor;
using LogicEngine;
using Sirenix.Utilities;
using UniRx;
using UnityEngine;
using State = LogicEngine.State;

namespace Cards
{
    public class CardBattleState : State, IHaveInventory
    {
        public override string ToString()
        {
            return "CardBattleState";
        }

        /// <summary>
        /// Both constructors overwrite this, so it always points at the most recently constructed
        /// state.
        /// </summary>
        public static CardBattleState instance;
        public BattlePhase CurrentPhase;
        public Observable<int> CurrentRound = new Observable<int>();
        public List<IPartyMember> ChosenMages = new List<IPartyMember>();
        /// <summary>
        /// Builds a new list on every read, and every entry in Friends must be a Mage or Cast
        /// throws when the list is enumerated.
        /// </summary>
        public List<Mage> PlayerMages => Friends.Cast<Mage>().ToList();
        /// <summary>
        /// Counts ChosenMages, not the mages actually present in Friends.
        /// </summary>
        public int TotalMageCount => ChosenMages.Count;
        public MovingParty MageParty;
        public CreatureParty CreatureParty;
        public int TotalEnemyCount = 0;
        public ReactiveCollection<BaseEntity> Enemies = new ReactiveCollection<BaseEntity>();
        public ReactiveCollection<BaseEntity> DeadEnemies = new ReactiveCollection<BaseEntity>();
        public ReactiveCollection<IPartyMember> EnemySupport = new ReactiveCollection<IPartyMember>();
        public ReactiveCollection<BaseEntity> Friends = new ReactiveCollection<BaseEntity>();
        public ReactiveCollection<IPartyMember> FriendSupport = new ReactiveCollection<IPartyMember>();
        public ReactiveCollection<ModifierContainer> Modifiers = new ReactiveCollection<ModifierContainer>();
        public bool HaveInitiative = false;

        /// <summary>
        /// The longest TimeToRetreat among current enemies, or 0 with no enemies; for example,
        /// enemies with 2 and 4 give 4.
        /// </summary>
        public int RetreatCondition
        {
            get
            {
                if (Enemies.IsNullOrEmpty())
                    return 0;
                return Enemies.Select(enemy => enemy.Type.TimeToRetreat).Max();
            }
        }

        public ReactiveCollection<EnviromentalEffect> Effects = new ReactiveCollection<EnviromentalEffect>();
        public ReactiveCollection<ConditionTokenType> PlayedTokensInRound = new ReactiveCollection<ConditionTokenType>();

        public ReactiveCollection<ConditionTokenType> PlayedTokensInEncounter =
            new ReactiveCollection<ConditionTokenType>();

        public clBiomeType Biome;
        public Location Location;
        public LocationEntityType ActiveLocation;
        public ReactiveCollection<clItem> ItemsToUse = new ReactiveCollection<clItem>();
        public Observable<bool> CanRetreat = new Observable<bool>();
        public Observable<bool> CanUseAlchemy = new Observable<bool>();
        public Observable<int> SpellsPlayed = new Observable<int>(0);
        public int ElementsPlayed { get; set; }
        public StartEncounterData StartEncounterData;
        public List<BattlePhase> EncounterOrder;
        public List<NewCharacter> NewCharacters = new List<NewCharacter>();

        /// <summary>
        /// Order used when the mages keep initiative: the player block runs before the enemy block,
        /// and ShowAttackPhase follows the enemy phase.
        /// </summary>
        private List<BattlePhase> _phasesMageOrder = new List<BattlePhase>()
        {
            new RoundStartPhase(), new BeforeEnvironmentPhase(), new EnvironmentPhase(), new BeforePlayerPhase(),
            new PlayerPhase(),
            new AfterPlayerPhase(), new BeforeEnemyPhase(), new EnemyPhase(), new AfterEnemyPhase(),
            new ShowAttackPhase(),
            new RoundEndPhase()
        };

        /// <summary>
        /// Order used without initiative: the enemy block and ShowAttackPhase run before the player
        /// block. Both lists hold per-instance phase objects, and GetNextPhase locates CurrentPhase
        /// in the chosen list with IndexOf.
        /// </summary>
        private List<BattlePhase> _phasesEnemyOrder = new List<BattlePhase>()
        {
            new RoundStartPhase(), new BeforeEnvironmentPhase(), new EnvironmentPhase(), new BeforeEnemyPhase(),
            new EnemyPhase(), new AfterEnemyPhase(), new ShowAttackPhase(), new BeforePlayerPhase(),
            new PlayerPhase(),
            new AfterPlayerPhase(), new RoundEndPhase()
        };

        /// <summary>
        /// Multiset of effect types, one entry per added trigger, counted per type by
        /// AddTriggerEffect and RemoveTriggerEffect.
        /// </summary>
        private List<EnviromentalEffectType> TriggerEffects = new List<EnviromentalEffectType>();

        /// <summary>
        /// Sets instance and round 0 only; EncounterOrder stays unset and the round and spell
        /// handlers are not subscribed, which happens only in the encounter constructor.
        /// </summary>
        public CardBattleState()
        {
            instance = this;
            CurrentRound.Value = 0;
            Init();
        }


        /// <summary>
        /// Computed on each read and does not change CurrentPhase.
        /// </summary>
        public BattlePhase NextPhase => GetNextPhase();

        #region Events

        /// <summary>
        /// Static, so handlers are shared by every instance and outlive any single encounter.
        /// </summary>
        public static Action<BattlePhase> OnPhaseExecute;
        public static Action<BattlePhase> OnPhaseStart;
        public static Action<BaseEntity, PlayableCard> OnPlayCard;
        public static Action<CardBattleState> OnFinishEncounter;
        public static Action<CardBattleState> OnStartEncounter;
        public static Action OnNewRound;

        #endregion
        
        /// <summary>
        /// Steps one place forward with wraparound. A CurrentPhase not found in the list, such as
        /// the InitPhase, gives IndexOf -1, so the result is index 0. For example, with the mage
        /// order, RoundEndPhase at 10 gives 11 % 11 = 0, RoundStartPhase. From
        /// BeforeEnvironmentPhase at 1, a skippable EnvironmentPhase at 2 moves on to
        /// BeforePlayerPhase at 3. Only one skip check is made, so the phase after a skipped one is
        /// never itself tested.
        /// </summary>
        private BattlePhase GetNextPhase()
        {
            int nextPhaseIndex = EncounterOrder.IndexOf(CurrentPhase);
            nextPhaseIndex++;
            nextPhaseIndex %= EncounterOrder.Count;
            BattlePhase phase = EncounterOrder[nextPhaseIndex];
            if (PhaseCanSkip(phase))
            {
                nextPhaseIndex++;
                nextPhaseIndex %= EncounterOrder.Count;
                phase = EncounterOrder[nextPhaseIndex];
            }

            return phase;
        }

        /// <summary>
        /// The environment phase is skipped only when there are neither modifiers nor effects to
        /// process.
        /// </summary>
        private bool PhaseCanSkip(BattlePhase phase)
        {
            if (phase is EnvironmentPhase && Modifiers.Count == 0 && Effects.Count == 0)
                return true;
            return false;
        }
        
        /// <summary>
        /// Copies biome, location and initiative from the start data, then may revoke initiative
        /// before choosing the phase order.
        /// </summary>
        public CardBattleState(StartEncounterData encounter)
        {
            instance = this;
            this.StartEncounterData = encounter;
            Biome = this.StartEncounterData.Biome;
            Location = this.StartEncounterData.Location;
            HaveInitiative = this.StartEncounterData.HaveInitiative;

            // Checks at most the first three party members, and any one carrying a LoseInitiative
            // modifier check removes initiative for the whole party. With a party of two, indices
            // 0 and 1 are checked, and then the loop breaks at i = 2.
            if (HaveInitiative)
            {
                for (int i = 0; i < 3; ++i)
                {
                    if (encounter.MageParty.Members.Count <= i)
                        break;

                    if (GameUtils.FilterModifiers(encounter.MageParty.Members[i] as Character,
                        eModifierCondition.ModifierCheck, GameData.ModifierChecks_Obj.LoseInitiative).Count > 0)
                    {
                        HaveInitiative = false;
                        break;
                    }
                }
            }

            // Chosen once here, so later initiative changes do not reorder phases.
            EncounterOrder = HaveInitiative ? _phasesMageOrder : _phasesEnemyOrder;

            CurrentRound.OnChanged += OnRoundChanged;
            SpellsPlayed.OnChanged += OnSpellCasted;
            Init();
        }

        /// <summary>
        /// On the first call, SetPhase runs the InitPhase immediately because useExecute defaults
        /// to true. ExecuteLoop then runs on whatever CurrentPhase is after that.
        /// </summary>
        public override void Execute()
        {
            if (CurrentPhase == null)
            {
                SetPhase(new InitPhase(StartEncounterData));
            }

            CurrentPhase.ExecuteLoop();
        }

        /// <summary>
        /// Units are enemies unless both sit in the same collection, so a unit found in neither
        /// list counts as an enemy of everyone, including itself.
        /// </summary>
        public bool AreEnemies(BaseEntity unit1, BaseEntity unit2)
        {
            if (Enemies.Contains(unit1) && Enemies.Contains(unit2))
                return false;
            if (Friends.Contains(unit1) && Friends.Contains(unit2))
                return false;
            return true;
        }

        public bool AreFriends(BaseEntity unit1, BaseEntity unit2)
        {
            return !AreEnemies(unit1, unit2);
        }

        /// <summary>
        /// Returns a copy of the opposite side, or null for a unit on neither side. Enemies is
        /// checked first, so a unit present in both lists is treated as enemy-side.
        /// </summary>
        public List<BaseEntity> GetEnemiesList(BaseEntity unit)
        {
            if (Enemies.Contains(unit))
                return Friends.ToList();
            if (Friends.Contains(unit))
                return Enemies.ToList();
            return null;
        }
        
        public List<BaseEntity> GetFriendsList(BaseEntity unit)
        {
            if (Enemies.Contains(unit))
                return Enemies.ToList();
            if (Friends.Contains(unit))
                return Friends.ToList();
            return null;
        }

        /// <summary>
        /// Linear search over PlayerMages matching on Character, returning the first match or null.
        /// </summary>
        public Mage GetMage(Character character)
        {
            Mage mage = null;
            foreach (Mage mageParty in PlayerMages)
            {
                if (mageParty.Character != character)
                    continue;

                mage = mageParty;
                break;
            }

            return mage;
        }

        /// <summary>
        /// Groups only add, remove and negate token commands by their (Target, TokenType) pair,
        /// ignoring any other command, and tags each group with effect as Source. For example,
        /// adding poison to A, removing poison from A and adding burn to A gives two entries: (A,
        /// poison) with two commands and (A, burn) with one. Groups keep the order of their first
        /// command.
        /// </summary>
        public List<EffectTargetData> GetCommandsTargets(List<ICommand> commands, object effect)
        {
            List<EffectTargetData> result = new List<EffectTargetData>();
            foreach (ICommand command in commands)
            {
                if (command is ProcessAddingTokenCommand || command is RemoveTokenCommand || command is NegateTokenCommand)
                {
                    IHasTokenSystem target = null;
                    ConditionTokenType tokenType = null;
                    switch (command)
                    {
                        case ProcessAddingTokenCommand addTokenCommand:
                            target = addTokenCommand.Target;
                            tokenType = addTokenCommand.TokenType;
                            break;
                        case RemoveTokenCommand removeTokenCommand:
                            target = removeTokenCommand.Target;
                            tokenType = removeTokenCommand.TokenType;
                            break;
                        case NegateTokenCommand negateCommand:
                            target = negateCommand.Target;
                            tokenType = negateCommand.TokenType;
                            break;
                    }

                    bool isMember = false;
                    foreach (EffectTargetData member in result)
                    {
                        if (member.Target != target || member.Token != tokenType)
                            continue;
                        member.Commands.Add(command);
                        isMember = true;
                        break;
                    }

                    if (!isMember)
                        result.Add(new EffectTargetData
                        {
                            Source = effect,
                            Commands = new List<ICommand> {command},
                            Target = target,
                            Token = tokenType
                        });
                }
            }

            return result;
        }

        /// <summary>
        /// Listeners get OnPhaseStart before the phase executes and OnPhaseExecute after it.
        /// </summary>
        void ExecutePhase()
        {
            OnPhaseStart?.Invoke(CurrentPhase);
            CurrentPhase.Execute();
            OnPhaseExecute?.Invoke(CurrentPhase);
        }

        /// <summary>
        /// With no phase given, the order restarts at index 0, which is RoundStartPhase in both
        /// orders. Passing useExecute false only assigns CurrentPhase without running it.
        /// </summary>
        public void SetPhase(BattlePhase phase = null, bool useExecute = true)
        {
            if (phase == null)
            {
                CurrentPhase = EncounterOrder[0];
            }
            else
            {
                CurrentPhase = phase;

            }
            
            if (useExecute)
            {
                ExecutePhase();
            }
        }

        /// <summary>
        /// Empties both sides and replaces the encounter inventory before notifying listeners, so
        /// handlers see a fresh encounter.
        /// </summary>
        public void StartEncounter()
        {
            Enemies.Clear();
            Friends.Clear();
            Inventory = new Inventory();
            
            if (CreatureParty != null)
                CreatureParty.IsInEncounter = true;

            OnStartEncounter?.Invoke(this);
            MessageHub.Publish(new EncounterStartMessage(this));
        }

        /// <summary>
        /// OnFinishEncounter fires immediately, while cleanup is queued. Listeners therefore still
        /// see tokens and modifiers, and leaving the state happens last, when the queued command
        /// runs.
        /// </summary>
        public void FinishEncounter()
        {
            if (CreatureParty != null)
                CreatureParty.IsInEncounter = false;

            OnFinishEncounter?.Invoke(this);
            SM.GameLogic.AddCommand(new SimpleActionCommand( () =>
            {
                ClearTokens();
                RemoveAllModifiers();
                SetPrevState();
            }));
            
        }

        /// <summary>
        /// No-op without a biome; otherwise queues one spawn command per biome trigger.
        /// </summary>
        public void SetEnviromentalEffects()
        {
            if (Biome == null)
                return;

            foreach (EnviromentalEffectTrigger enviroment in Biome.EnviromentalEffects)
            {
                SM.GameLogic.AddCommand(new SpawnEnviromentalEffectCommand(Biome, enviroment.EnviromentalEffect,
                    enviroment.Power, enviroment.Count));
            }
        }

        /// <summary>
        /// Each container is subscribed before it is added, so everything in Modifiers is
        /// subscribed.
        /// </summary>
        public void AddModifiers(List<EncounterModifier> typeModifiers, object source)
        {
            foreach (EncounterModifier modifier in typeModifiers)
            {
                ModifierContainer modifierContainer = new ModifierContainer(modifier, source);
                modifierContainer.Subscribe();
                Modifiers.Add(modifierContainer);
            }
        }

        /// <summary>
        /// Removes every container wrapping a matching modifier, including duplicates. Iterating
        /// backwards keeps RemoveAt from skipping the next element.
        /// </summary>
        public void RemoveModifiers(List<EncounterModifier> typeModifiers)
        {
            foreach (EncounterModifier modifier in typeModifiers)
            {
                for (int i = Modifiers.Count - 1; i >= 0; i--)
                {
                    if (Modifiers[i].Modifier != modifier)
                        continue;

                    Modifiers[i].Unsubscribe();
                    Modifiers.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Any change to CurrentRound re-enables retreat and announces a new round, and the values
        /// passed in are not used.
        /// </summary>
        public void OnRoundChanged(Observable<int> arg1, int arg2, int arg3)
        {
            CanRetreat.Value = true;
            OnNewRound?.Invoke();
        }

        /// <summary>
        /// Queues morale using the new total, not the increase; for example, a change from 2 to 3
        /// queues AddMoraleCommand(3).
        /// </summary>
        private void OnSpellCasted(Observable<int> arg1, int before, int after)
        {
            SM.GameLogic.AddCommand(new AddMoraleCommand(after));
        }

        /// <summary>
        /// Enemy spawning is capped at five entities on the field.
        /// </summary>
        public bool CanSpawnEnemy()
        {
            return Enemies.Count < 5;
        }

        public bool CanSpawnEffect()
        {
            return true;
        }

        /// <summary>
        /// Only friendly entities lose their encounter tokens here.
        /// </summary>
        public void ClearTokens()
        {
            foreach (BaseEntity friend in Friends)
            {
                friend.TokenSystem.RemoveEncounterTokens();
            }
        }

        /// <summary>
        /// Unsubscribes each container before removing it, walking backwards so indices stay valid.
        /// </summary>
        public void RemoveAllModifiers()
        {
            for (int i = Modifiers.Count - 1; i >= 0; i--)
            {
                Modifiers[i].Unsubscribe();
                Modifiers.RemoveAt(i);
            }
        }

        /// <summary>
        /// Counts dead Enemy entities by creature family, skipping other entity types and null
        /// families. Each family rolls one loot table sized by its kill count; for example, three
        /// dead of one family and one of another call GetLootTable(3) and GetLootTable(1).
        /// </summary>
        public void PartyGetsBonusLoot()
        {
            var killedCounTypes = new Dictionary<CreatureFamily, int>();

            foreach (var enemy in DeadEnemies)
            {
                if (enemy is Enemy deadEnemy)
                {
                    var crType = deadEnemy.Creature.Type.Family;
                    if (crType != null)
                    {
                        if (killedCounTypes.ContainsKey(crType))
                        {
                            killedCounTypes[crType]++;
                        }
                        else
                        {
                            killedCounTypes.Add(crType, 1);
                        }
                    }
                }
            }
            
            int totalItemCount = 0;

            foreach (var keyValuePair in killedCounTypes)
            {
                LootTable loot = keyValuePair.Key.GetLootTable(keyValuePair.Value);
                if (loot != null)
                {
                    var items = loot.RollItems();
                    totalItemCount += items.GetItemsCount();
                    SM.GameLogic.AddCommand(new AddItemsToInventoryCommand(MageParty, items, keyValuePair.Key));
                }
            }
            
            // Items collected in the encounter inventory also go to the mage party, with no family
            // attached.
            if (!Inventory.Items.IsNullOrEmpty())
            {
                SM.GameLogic.AddCommand(new AddItemsToInventoryCommand(MageParty, Inventory.Items, null));
            }
           
        }

        /// <summary>
        /// If the encounter inventory holds items, they go to the creature party when there is one,
        /// otherwise to the location unless it is completed.
        /// </summary>
        public void EnemyGetsLoot()
        {
            if (!Inventory.Items.IsNullOrEmpty())
            {
                if (CreatureParty != null)
                {
                    ItemLogic.CopyInventory(Inventory, CreatureParty.s_Inventory);
                }
                else
                {
                    if (Location != null && !Location.IsCompleted)
                    {
                        ItemLogic.CopyInventory(Inventory, Location.s_Inventory);
                    }
                }
            }
        }

        public Inventory Inventory { get; set; }

        /// <summary>
        /// Spawns the effect only when the count of this type reaches trigger.Count exactly. With a
        /// Count of 2, the first add does nothing, the second spawns, and a third does not spawn
        /// again.
        /// </summary>
        public void AddTriggerEffect(EnviromentalEffectTrigger trigger)
        {
            TriggerEffects.Add(trigger.EnviromentalEffect);
            if (TriggerEffects.Count(x => x == trigger.EnviromentalEffect) == trigger.Count)
                SM.GameLogic.AddCommand(new SpawnEnviromentalEffectCommand(trigger, trigger.EnviromentalEffect, trigger.Power, trigger.Count));
        }

        /// <summary>
        /// Checks the count before decrementing, so the effect is removed when the number of
        /// entries drops below the threshold. List.Remove then drops a single occurrence.
        /// </summary>
        public void RemoveTriggerEffect(EnviromentalEffectTrigger trigger)
        {
            if (TriggerEffects.Count(x => x == trigger.EnviromentalEffect) == trigger.Count)
                SM.GameLogic.AddCommand(new RemoveEnviromentalEffectCommand(trigger.EnviromentalEffect));
            TriggerEffects.Remove(trigger.EnviromentalEffect);
        }
        
        /// <summary>
        /// Queues one add command per recorded character into the mage party.
        /// </summary>
        public void PartyGetsCharacters()
        {
            foreach (NewCharacter character in NewCharacters)
            {
                SM.GameLogic.AddCommand(new AddNewCharacterCommand(character, this.MageParty));
            }
        }
    }
}
