/*
 * Binds one encounter modifier, with its source and owner, to a single game event chosen by the
 * modifier's condition, and queues the modifier's commands when that event passes its guards.
 * Subscribe attaches a handler to a static event and Unsubscribe detaches the same handler through
 * a matching switch, so the two must be called in pairs while Condition stays unchanged. Each
 * handler runs guard checks for season, owner, encounter, map environment or self-triggering, and
 * only when none of them blocks does it hand CreateCommands' result to SM.GameLogic.AddCommands.
 */
using DG.Tweening;
using Steamworks;
using Sirenix.OdinInspector;
using UnityEngine;
using System;
using System.Collections.Generic;
using Sirenix.Serialization;
using UniRx;
using DG.Tweening.Core;

namespace LogicEngine
{
    public class ModifierContainer
    {
        public EncounterModifier Modifier;
        public object Source;
        /// <summary>
        /// The constructor does not set this, so assign it before events fire: the owner checks
        /// compare against it by reference.
        /// </summary>
        public IHasTokenSystem Owner;
        public override string ToString()
        {
            return string.Format("{0} {1}", Source, Modifier);
        }
        public ModifierContainer(EncounterModifier modifier, object source)
        {
            Modifier = modifier;
            Source = source;
        }
        public void Subscribe()
        {
            // Conditions not listed here leave the container unbound. StartRound and FirstRound
            // share one handler, which filters FirstRound by round number. StartConcocting and
            // StartCooking share OnCraftItem, and CraftModifier filters by condition.
            switch (Modifier.Condition)
            {
                case eModifierCondition.EntersEncounter:
                    Cards.SpawnMageCommand.OnMageSpawned += OnEntersEncounter;
                    break;
                case eModifierCondition.StartRound:
                    Cards.BeforePlayerPhase.OnPlayerRound += OnStartPlayerRound;
                    break;
                case eModifierCondition.FirstRound:
                    Cards.BeforePlayerPhase.OnPlayerRound += OnStartPlayerRound;
                    break;
                case eModifierCondition.StartEncounter:
                    Cards.RoundStartPhase.OnStartEncounter += OwnerEncounterModifier;
                    break;
                case eModifierCondition.TokenPlayed:
                    Cards.ProcessAddingTokenCommand.OnTokenPlayed += OnTokenPlayed;
                    break;
                case eModifierCondition.FinishEncounter:
                    // The finish event passes the battle state, so BattleStateEncounter adapts it
                    // to the parameterless OwnerEncounterModifier.
                    Cards.CardBattleState.OnFinishEncounter += BattleStateEncounter;
                    break;
                case eModifierCondition.RetreatEncounter:
                    Cards.RetreatEntityCommand.OnRetreat += OwnerEncounterModifier;
                    break;
                case eModifierCondition.StartDay:
                    // StartDay and EnterHex both end in MapModifier, so they are gated by season
                    // and by the party's current hex.
                    GameRoundState.OnStartNewDay += MapModifier;
                    break;
                case eModifierCondition.EnterHex:
                    MoveToState.OnArrivePlayer += OnEnterHex;
                    break;
                case eModifierCondition.StartConcocting:
                    LogicEngine.ItemLogic.OnCraftItem += CraftModifier;
                    break;
                case eModifierCondition.StartCooking:
                    LogicEngine.ItemLogic.OnCraftItem += CraftModifier;
                    break;
                case eModifierCondition.OpponentDestroyed:
                    Cards.EncounterDeathCommand.OnEntityDeath += OnOpponentDeath;
                    break;
            }
        }
        public List<ICommand> CreateCommands()
        {
            return Modifier.CreateCommands(this);
        }
        /// <summary>
        /// True only when the modifier names a season and the game's current season differs from
        /// it. A null Season means the modifier applies in every season.
        /// </summary>
        private bool WrongSeasonCheck
        {
            get
            {
                if (Modifier.Season == null)
                    return false;
                return SM.Game.CurrentSeason.Season != Modifier.Season;
            }
        }
        /// <summary>
        /// Only a Character owner filters anything: it blocks when the acting disciple is null or
        /// belongs to another character. Any other owner type never blocks here.
        /// </summary>
        private bool WrongOwnerCheck(IDisciple disciple)
        {
            return Owner is Character && (disciple == null || disciple.GetCharacter != Owner);
        }
        /// <summary>
        /// Blocks, by returning true, unless some player mage in the current battle has Owner as
        /// its character. An empty mage list therefore blocks.
        /// </summary>
        private bool OwnerNotInEncounterCheck()
        {
            var result = true;
            foreach (var mage in Cards.CardBattleState.instance.PlayerMages)
            {
                if (mage.Character == Owner)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Blocks a token event whose source is a container holding an equal Modifier, so tokens
        /// this modifier plays cannot trigger it again.
        /// </summary>
        private bool ModifierLoopCheck(object source)
        {
            var modifierContainer = source as ModifierContainer;
            if (modifierContainer != null)
                return modifierContainer.Modifier == Modifier;
            return false;
        }
        /// <summary>
        /// A null or non-Asset Object never blocks, and neither does an Asset that is neither a
        /// biome nor a danger type.
        /// </summary>
        private bool WrongEnvironmentCheck()
        {
            if (Modifier.Object == null)
                return false;
            var assetType=(Modifier.Object as Asset);
            if (assetType == null) return false;
            // A biome target blocks when the party stands in a different biome.
            if(assetType is clBiomeType)
            {
                var playerBiome = MapUtils.CoordData(SM.Game.PlayerParty.Coord).BiomeType;
                return !Equals(playerBiome, assetType);
            }
            else if( assetType is DangerType dangerType)
            {
                // A null danger list on the hex counts as not found, so the modifier is blocked.
                var found = false;
                if (MapUtils.CoordData(SM.Game.PlayerParty.Coord).Dangers != null)
                    foreach (var playerDanger in MapUtils.CoordData(SM.Game.PlayerParty.Coord).Dangers)
                    {
                        if(playerDanger.Type==dangerType)
                        {
                            found = true;
                            break;
                        }
                    }
                if (!found)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// The target and power are ignored; only the season, self-source, encounter and token-type
        /// guards decide.
        /// </summary>
        private void OnTokenPlayed(IHasTokenSystem target, ConditionTokenType tokenType, int power, object source)
        {
            if (WrongSeasonCheck)
                return;
            if (ModifierLoopCheck(source))
                return;
            if (!SM.GameLogic.IsEncounter())
                return;
            // When Object is set, it must be the played token type, otherwise any token type
            // triggers the modifier.
            if (Modifier.Object != null && Modifier.Object != tokenType)
                return;

            SM.GameLogic.AddCommands(CreateCommands());
        }

        public void OnStartPlayerRound()
        {
            var condition = Modifier.Condition;
            // For example, FirstRound proceeds in round 1 and returns in round 2, while StartRound
            // proceeds every round.
            if (condition == eModifierCondition.FirstRound && Cards.CardBattleState.instance.CurrentRound.Value != 1)
                return;
            OwnerEncounterModifier();
        }

        private void OnEntersEncounter(Mage mage)
        {
            if (WrongSeasonCheck)
                return;
            if (WrongOwnerCheck(mage))
                return;
            if (!SM.GameLogic.IsEncounter())
                return;

            SM.GameLogic.AddCommands(CreateCommands());
        }
        /// <summary>
        /// The crafting event is shared by both crafting conditions, so the condition it passes
        /// must match this modifier's own.
        /// </summary>
        private void CraftModifier(eModifierCondition condition, Character character)
        {
            if (WrongSeasonCheck)
                return;
            if (WrongOwnerCheck(character))
                return;
            if (Modifier.Condition != condition)
                return;

            SM.GameLogic.AddCommands(CreateCommands());
        }

        public void BattleStateEncounter(Cards.CardBattleState battleState)
        {
            OwnerEncounterModifier();
        }

        /// <summary>
        /// Unlike the encounter handlers, this does not require an encounter or check the owner; it
        /// checks only the season and the map environment.
        /// </summary>
        public void MapModifier()
        {
            if (WrongSeasonCheck)
                return;
            if (WrongEnvironmentCheck())
                return;
            SM.GameLogic.AddCommands(CreateCommands());
        }
        private void OnEnterHex(HexCoord coord)
        {
            MapModifier();
        }
        /// <summary>
        /// Triggers only for an Enemy whose creature type has a non-null Realm and whose death
        /// counts as a kill; a null Creature skips through the null-conditional.
        /// </summary>
        private void OnOpponentDeath(BaseEntity baseEntity, DeathType deathType)
        {
            var enemy = baseEntity as Enemy;
            if (enemy != null)
            {
                if (enemy.Creature?.Type.Realm != null && deathType.IsKill)
                    OwnerEncounterModifier();
            }
        }
        /// <summary>
        /// The encounter test runs before OwnerNotInEncounterCheck, so the battle state's mage list
        /// is read only during an encounter.
        /// </summary>
        public void OwnerEncounterModifier()
        {
            if (WrongSeasonCheck)
                return;
            if (!SM.GameLogic.IsEncounter())
                return;
            if (OwnerNotInEncounterCheck())
                return;

            SM.GameLogic.AddCommands(CreateCommands());
        }
        public void Unsubscribe()
        {
            // Reads Condition again to choose the event, so it detaches the handler Subscribe
            // attached only if Condition is unchanged. Removing a handler that was never added
            // leaves a C# event unchanged.
            switch (Modifier.Condition)
            {
                case eModifierCondition.EntersEncounter:
                    Cards.SpawnMageCommand.OnMageSpawned -= OnEntersEncounter;
                    break;
                case eModifierCondition.StartRound:
                    Cards.BeforePlayerPhase.OnPlayerRound -= OnStartPlayerRound;
                    break;
                case eModifierCondition.FirstRound:
                    Cards.BeforePlayerPhase.OnPlayerRound -= OnStartPlayerRound;
                    break;
                case eModifierCondition.StartEncounter:
                    Cards.RoundStartPhase.OnStartEncounter -= OwnerEncounterModifier;
                    break;
                case eModifierCondition.TokenPlayed:
                    Cards.ProcessAddingTokenCommand.OnTokenPlayed -= OnTokenPlayed;
                    break;
                case eModifierCondition.FinishEncounter:
                    Cards.CardBattleState.OnFinishEncounter -= BattleStateEncounter;
                    break;
                case eModifierCondition.RetreatEncounter:
                    Cards.RetreatEntityCommand.OnRetreat -= OwnerEncounterModifier;
                    break;
                case eModifierCondition.StartDay:
                    GameRoundState.OnStartNewDay -= MapModifier;
                    break;
                case eModifierCondition.EnterHex:
                    MoveToState.OnArrivePlayer -= OnEnterHex;
                    break;
                case eModifierCondition.StartConcocting:
                    LogicEngine.ItemLogic.OnCraftItem -= CraftModifier;
                    break;
                case eModifierCondition.StartCooking:
                    LogicEngine.ItemLogic.OnCraftItem -= CraftModifier;
                    break;
                case eModifierCondition.OpponentDestroyed:
                    Cards.EncounterDeathCommand.OnEntityDeath -= OnOpponentDeath;
                    break;
            }
        }
    }
}
