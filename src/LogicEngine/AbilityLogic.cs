using System;
using System.Collections.Generic;
using System.Linq;
using Cards;
using UniRx;

namespace LogicEngine
{
    /// <summary>
    /// Turns an Ability into the commands that carry it out, by the ID of its AbilityBase
    /// (GameData.AbilityBases_Obj), in the way TravelMagicLogic dispatches travel magic. An unknown
    /// base yields an empty list. Power is the amount (a range Power..MaxPower when MaxPower is
    /// larger), Object the asset acted on, Chance the chance in percent (0 and 100 always fire).
    /// "Mages" are the battle's friends in an encounter and the player's party characters on the
    /// map; "enemies" exist only in an encounter. A character ability with no target picks one
    /// character of the player's party.
    ///
    /// ability base                      command(s)
    /// ChangeToken                       TokenLogic.ChangeToken on the target (ProcessAddingToken / RemoveToken)
    /// ChangeTokenHidden                 AddTokenCommand / silent RemoveTokenCommand on the target
    /// ChangeTokenEveryone               ChangeToken on every mage and enemy
    /// ChangeTokenRandomEveryone/-Enemy/-Mage   ChangeToken on one random entity of that side
    /// ChangeTokenEveryEnemy/-EveryMage  ChangeToken on each entity of that side
    /// ChangeTokenDivideEnemy/-Mage      Power single tokens, each on a random entity of that side
    /// DrainFatigue                      Fatigue removed from the target (or every mage)
    /// RemoveTokens                      RemovedByTokenCommand when a played token triggered it, else RemoveTokenCommand
    /// NegateToken                       ResultCommand(roll) read by ProcessAddingTokenCommand
    /// DodgeToken                        ResultCommand(roll) + DodgeTokenCommand
    /// AddEnviromentalEffect             SpawnEnviromentalEffectCommand (Power rounds)
    /// AddTrait / AddTraitEveryone       AddTraitCommand (Power days)
    /// AddImmunity                       AddImmunityCommand
    /// AddEnemy                          SpawnEnemyCommand
    /// CompleteEntity / RandomDeath      EncounterDeathCommand (Object: DeathType)
    /// Retreat / SafeRetreat             RetreatEntityCommand / RetreatTeamCommand(safe)
    /// RetreatAfter                      TriggerActionCommand: retreat after the mage's next spell
    /// MissAttack                        MissSpellCommand for the target's prepared attack or spell
    /// CollectDeposit                    Deposit.CollectDeposit, then AddItemToInventoryCommand
    /// GetLoot                           AddItemsToInventoryCommand (+ MoveItemCommand for a location's items)
    /// AddCharacter                      AddNewCharacterCommand (in an encounter: joins at its end)
    /// GainWildMageCharacter / GainWeeperCharacter / GainOorlCharacter   as AddCharacter; with no Object a generated character
    /// GainTutorialCharacters            as those, two characters (the tutorial waits for two at the cage)
    /// AddCreatures / SpawnCreatures / AddChildren   MapLogic.CreateCreatureParty
    /// Enrage                            EnrageCommand
    /// ChangeFace                        ChangeFaceCommand
    /// CreateDeposit / UpdateDeposit     a new Deposit / Deposit.UpdateDeposit
    /// ChangeConcentrationCost(Power)    the mage's action fatigue cost
    /// HealDisease / HealInjury          ProgressionTraitCommand (regress) or RemoveTraitCommand
    /// LearnSpell / LearnRareSpell       LearnSpellCommand
    /// HealTokens / HealTemporalTokens   RemoveTokenCommand
    /// GetNextQuest                      AddQuestCommand
    /// WinGame                           NextStateCommand(GameEndState)
    /// ChangeTraitDuration               TraitSystem.ChangeDuration
    /// ChangeStat / ChangeStatEveryone   ChangeMoodCommand for Mood, else the stat value
    /// WrongTarget                       WrongTargetCommand + RetargetCommand
    /// SwapElementsRandom                AllowSwapElementsCommand with Power random elements
    /// IncreaseECCount                   the environmental condition's count
    /// BigGroupsReaction / BiggerGroupsReaction / BiggerGroupsTokenReaction   ChangeMoodCommand / ChangeToken
    /// MoodRealm / StayInBiome / StayInDanger / DeathReaction / ChangeMoodExceptTarget   ChangeMoodCommand
    /// FearRealm                         SetOverrideBehaviourCommand (Fear) on parties of the realm that see the party
    /// GetInspired / MoraleBoost         GetInspirationCommand (the target's mage / every mage)
    /// WinMap                            CompleteMapCommand
    /// ShowLocation                      FocusOnCoordCommand on the nearest location of the type
    /// CreateLocation                    MapLogic.AddLocationToCoord + FocusOnCoordCommand
    /// ChangeEssences / ChangeMagicCore  ChangeEssenceCommand / ChangeMagicScoreCommand
    /// DrivingForceInfluence             ChangeDrivingForceCommand + MovingParty.DrivingForceInfluence
    /// RemoveItem                        removed from the party inventory; with no item, DestroyEquipmentCommand
    /// DestroyLocation                   Location.DestroyLocation
    /// FullRest                          RemoveTokenCommand for every token of every party character
    /// ChangeHand                        Mage.ChangeMaxHand
    /// RemoveEnvironment                 RemoveEnviromentalEffectCommand
    /// ChangeMap                         ModifyMapCommand
    /// StartStory / StartScript / StartCutscene   StartStoryCommand / StartScriptCommand / StartCutsceneCommand
    /// ChangeSustenance                  MovingParty.ChangeHunger
    /// AddStoryMarker / RemoveStoryMarker   MarkerSystem
    /// StartEncounter / StartIEncounterNoInitiative   NextStateCommand(CardBattleState) at the party's hex
    /// ExpelCharacter / KillLastCharacter   Character.Expel / CharacterDeathCommand
    /// StopAgony                         AreaGenerator.Destroy for the agony generators
    /// HealConcentration                 Fatigue removed from every party character
    /// ChangeAudio                       the music of the trigger's (or the party's) hexes
    /// FinishQuest                       QuestGoal.CompleteGoal of the quests at that stage
    /// MonolithSwampDestroyed            a monolith root's win: the first (FirstMonolithDestroyed) tells MonolithDestroyed_Story,
    ///                                   the second (SecondMonolithDestroyed, AllMonolithsDestroyed) BarrierOff_Story and
    ///                                   ModifyMapCommand(RemoveBarrier_MapModifier)
    /// RemoveTrigger                     MapTrigger.DeleteTrigger
    /// ChangeMoodEveryday                none: the daily mood change is dealt by DealHungerMoodCommand
    /// ChangeMoodFromTaste               none: ItemLogic.ConsumeItem / ConsumeFood give the taste as mood
    /// Unmapped, the code gives no hint: SpellBoost, HexDeath, GetElements, PreviewElements,
    /// TriggerConditionOnHex, CreateExitSignpost, TravelImmunity; and
    /// ChangeTokenExceptWildMage, as nothing tells which character is the wild mage.
    ///
    /// Reverts (GetRevertCommands, used when a trait is removed): AddTrait(Everyone) -> RemoveTraitCommand,
    /// AddImmunity -> RemoveImmunityCommand, the targeted token, stat, score, duration, hand,
    /// concentration and sustenance changes -> the same change with -Power, AddStoryMarker ->
    /// RemoveStoryMarker and back, AddEnviromentalEffect -> RemoveEnviromentalEffectCommand.
    /// </summary>
    public static class AbilityLogic
    {
        public static List<ICommand> GetAbilityCommands(AbilityData data)
        {
            long id = data.Ability.Type.ID;
            if (!Logic.ContainsKey(id))
            {
                return new List<ICommand>();
            }

            // Negate and Dodge report a failed roll as a false ResultCommand, so they roll
            // themselves.
            if (!OwnChance.Contains(id) && !DM.RollChance(data.Ability.Chance))
            {
                return new List<ICommand>();
            }

            return Logic[id](data);
        }

        public static List<ICommand> GetRevertCommands(AbilityData data)
        {
            if (Revert.ContainsKey(data.Ability.Type.ID))
            {
                return Revert[data.Ability.Type.ID](data);
            }

            return new List<ICommand>();
        }

        private static Dictionary<long, Func<AbilityData, List<ICommand>>> Logic =
            new Dictionary<long, Func<AbilityData, List<ICommand>>>()
            {
                { GameData.AbilityBases_Obj.ChangeMoodEveryday.ID, data => new List<ICommand>() },
                { GameData.AbilityBases_Obj.ChangeMoodFromTaste.ID, data => new List<ICommand>() },
                { GameData.AbilityBases_Obj.GetInspired.ID, GetInspired },
                { GameData.AbilityBases_Obj.ChangeToken.ID, ChangeToken },
                { GameData.AbilityBases_Obj.ChangeTokenHidden.ID, ChangeTokenHidden },
                { GameData.AbilityBases_Obj.ChangeTokenEveryone.ID, data => ChangeTokenEach(data, Everyone(data)) },
                { GameData.AbilityBases_Obj.ChangeTokenRandomEveryone.ID, data => ChangeTokenRandom(data, Everyone(data)) },
                { GameData.AbilityBases_Obj.ChangeTokenRandomEnemy.ID, data => ChangeTokenRandom(data, Enemies(data)) },
                { GameData.AbilityBases_Obj.ChangeTokenRandomMage.ID, data => ChangeTokenRandom(data, Mages(data)) },
                { GameData.AbilityBases_Obj.ChangeTokenEveryEnemy.ID, data => ChangeTokenEach(data, Enemies(data)) },
                { GameData.AbilityBases_Obj.ChangeTokenEveryMage.ID, data => ChangeTokenEach(data, Mages(data)) },
                { GameData.AbilityBases_Obj.ChangeTokenDivideEnemy.ID, data => ChangeTokenDivide(data, Enemies(data)) },
                { GameData.AbilityBases_Obj.ChangeTokenDivideMage.ID, data => ChangeTokenDivide(data, Mages(data)) },
                { GameData.AbilityBases_Obj.DrainFatigue.ID, DrainFatigue },
                { GameData.AbilityBases_Obj.RemoveTokens.ID, RemoveTokens },
                { GameData.AbilityBases_Obj.NegateToken.ID, NegateToken },
                { GameData.AbilityBases_Obj.DodgeToken.ID, DodgeToken },
                { GameData.AbilityBases_Obj.AddEnviromentalEffect.ID, AddEnviromentalEffect },
                { GameData.AbilityBases_Obj.AddTrait.ID, data => AddTrait(data, OneCharacter(data)) },
                { GameData.AbilityBases_Obj.AddTraitEveryone.ID, data => AddTrait(data, PartyCharacters(data)) },
                { GameData.AbilityBases_Obj.AddImmunity.ID, AddImmunity },
                { GameData.AbilityBases_Obj.AddEnemy.ID, AddEnemy },
                { GameData.AbilityBases_Obj.CompleteEntity.ID, KillEntity },
                { GameData.AbilityBases_Obj.Retreat.ID, Retreat },
                { GameData.AbilityBases_Obj.RetreatAfter.ID, RetreatAfter },
                { GameData.AbilityBases_Obj.MissAttack.ID, MissAttack },
                { GameData.AbilityBases_Obj.CollectDeposit.ID, CollectDeposit },
                { GameData.AbilityBases_Obj.GetLoot.ID, GetLoot },
                { GameData.AbilityBases_Obj.AddCharacter.ID, data => data.Ability.Object is NewCharacter ? AddCharacter(data, 1) : new List<ICommand>() },
                { GameData.AbilityBases_Obj.AddCreatures.ID, data => AddCreatures(data, false) },
                { GameData.AbilityBases_Obj.Enrage.ID, Enrage },
                { GameData.AbilityBases_Obj.ChangeFace.ID, ChangeFace },
                { GameData.AbilityBases_Obj.CreateDeposit.ID, CreateDeposit },
                { GameData.AbilityBases_Obj.UpdateDeposit.ID, UpdateDeposit },
                { GameData.AbilityBases_Obj.ChangeConcentrationCost.ID, data => ChangeConcentrationCost(data, RollPower(data.Ability)) },
                { GameData.AbilityBases_Obj.ChangeConcentrationCostPower.ID, ChangeConcentrationCostPower },
                { GameData.AbilityBases_Obj.HealDisease.ID, data => HealTraits<DiseaseTrait>(data) },
                { GameData.AbilityBases_Obj.LearnSpell.ID, data => LearnSpell(data, null) },
                { GameData.AbilityBases_Obj.LearnRareSpell.ID, data => LearnSpell(data, Dictionary.Rarity_Obj.Rare) },
                { GameData.AbilityBases_Obj.HealTokens.ID, data => HealTokens(data, false) },
                { GameData.AbilityBases_Obj.HealTemporalTokens.ID, data => HealTokens(data, true) },
                { GameData.AbilityBases_Obj.GetNextQuest.ID, GetNextQuest },
                { GameData.AbilityBases_Obj.WinGame.ID, data => new List<ICommand>() { new NextStateCommand(new GameEndState()) } },
                { GameData.AbilityBases_Obj.ChangeTraitDuration.ID, data => ChangeTraitDuration(data, data.Ability.Power) },
                { GameData.AbilityBases_Obj.HealInjury.ID, data => HealTraits<InjuryTrait>(data) },
                { GameData.AbilityBases_Obj.ChangeStat.ID, data => ChangeStat(data, OneStatsTarget(data), RollPower(data.Ability)) },
                { GameData.AbilityBases_Obj.ChangeStatEveryone.ID, data => ChangeStat(data, PartyCharacters(data), RollPower(data.Ability)) },
                { GameData.AbilityBases_Obj.WrongTarget.ID, WrongTarget },
                { GameData.AbilityBases_Obj.SwapElementsRandom.ID, SwapElementsRandom },
                { GameData.AbilityBases_Obj.IncreaseECCount.ID, IncreaseECCount },
                { GameData.AbilityBases_Obj.BigGroupsReaction.ID, data => GroupsReaction(data, false, false) },
                { GameData.AbilityBases_Obj.BiggerGroupsReaction.ID, data => GroupsReaction(data, true, false) },
                { GameData.AbilityBases_Obj.BiggerGroupsTokenReaction.ID, data => GroupsReaction(data, true, true) },
                { GameData.AbilityBases_Obj.MoodRealm.ID, MoodRealm },
                { GameData.AbilityBases_Obj.FearRealm.ID, FearRealm },
                { GameData.AbilityBases_Obj.StayInBiome.ID, StayInBiome },
                { GameData.AbilityBases_Obj.StayInDanger.ID, StayInDanger },
                { GameData.AbilityBases_Obj.DeathReaction.ID, DeathReaction },
                { GameData.AbilityBases_Obj.WinMap.ID, data => new List<ICommand>() { new CompleteMapCommand() } },
                { GameData.AbilityBases_Obj.ShowLocation.ID, ShowLocation },
                { GameData.AbilityBases_Obj.AddChildren.ID, data => AddCreatures(data, true) },
                { GameData.AbilityBases_Obj.ChangeEssences.ID, data => ChangeEssences(data, RollPower(data.Ability)) },
                { GameData.AbilityBases_Obj.ChangeMagicCore.ID, data => ChangeMagicCore(data, RollPower(data.Ability)) },
                { GameData.AbilityBases_Obj.DrivingForceInfluence.ID, DrivingForceInfluence },
                { GameData.AbilityBases_Obj.RandomDeath.ID, KillEntity },
                { GameData.AbilityBases_Obj.CreateLocation.ID, CreateLocation },
                { GameData.AbilityBases_Obj.SpawnCreatures.ID, data => AddCreatures(data, false) },
                { GameData.AbilityBases_Obj.RemoveItem.ID, RemoveItem },
                { GameData.AbilityBases_Obj.DestroyLocation.ID, DestroyLocation },
                { GameData.AbilityBases_Obj.FullRest.ID, FullRest },
                { GameData.AbilityBases_Obj.ChangeHand.ID, data => ChangeHand(data, RollPower(data.Ability)) },
                { GameData.AbilityBases_Obj.RemoveEnvironment.ID, RemoveEnvironment },
                { GameData.AbilityBases_Obj.SafeRetreat.ID, data => SM.GameLogic.IsEncounter() ? new List<ICommand>() { new RetreatTeamCommand(true) } : new List<ICommand>() },
                { GameData.AbilityBases_Obj.MoraleBoost.ID, MoraleBoost },
                { GameData.AbilityBases_Obj.ChangeMoodExceptTarget.ID, ChangeMoodExceptTarget },
                { GameData.AbilityBases_Obj.ChangeMap.ID, data => data.Ability.Object is MapModification modification ? new List<ICommand>() { new ModifyMapCommand(modification) } : new List<ICommand>() },
                { GameData.AbilityBases_Obj.StartStory.ID, data => data.Ability.Object is Story story ? new List<ICommand>() { new StartStoryCommand(story) } : new List<ICommand>() },
                { GameData.AbilityBases_Obj.StartScript.ID, data => data.Ability.Object is Script script ? new List<ICommand>() { new StartScriptCommand(script) } : new List<ICommand>() },
                { GameData.AbilityBases_Obj.StartCutscene.ID, data => data.Ability.Object is Cutscene cutscene ? new List<ICommand>() { new StartCutsceneCommand(cutscene) } : new List<ICommand>() },
                { GameData.AbilityBases_Obj.ChangeSustenance.ID, data => ChangeSustenance(data, RollPower(data.Ability)) },
                { GameData.AbilityBases_Obj.AddStoryMarker.ID, data => ChangeStoryMarker(data, true) },
                { GameData.AbilityBases_Obj.RemoveStoryMarker.ID, data => ChangeStoryMarker(data, false) },
                { GameData.AbilityBases_Obj.StartEncounter.ID, data => StartEncounter(data, true) },
                { GameData.AbilityBases_Obj.StartIEncounterNoInitiative.ID, data => StartEncounter(data, false) },
                { GameData.AbilityBases_Obj.ExpelCharacter.ID, ExpelCharacter },
                { GameData.AbilityBases_Obj.KillLastCharacter.ID, KillLastCharacter },
                { GameData.AbilityBases_Obj.StopAgony.ID, StopAgony },
                { GameData.AbilityBases_Obj.HealConcentration.ID, HealConcentration },
                { GameData.AbilityBases_Obj.ChangeAudio.ID, ChangeAudio },
                { GameData.AbilityBases_Obj.FinishQuest.ID, FinishQuest },
                { GameData.AbilityBases_Obj.RemoveTrigger.ID, RemoveTrigger },
                { GameData.AbilityBases_Obj.MonolithSwampDestroyed.ID, MonolithSwampDestroyed },
                { GameData.AbilityBases_Obj.GainTutorialCharacters.ID, data => AddCharacter(data, 2) },
                { GameData.AbilityBases_Obj.GainWildMageCharacter.ID, data => AddCharacter(data, 1) },
                { GameData.AbilityBases_Obj.GainWeeperCharacter.ID, data => AddCharacter(data, 1) },
                { GameData.AbilityBases_Obj.GainOorlCharacter.ID, data => AddCharacter(data, 1) },
            };

        private static HashSet<long> OwnChance = new HashSet<long>()
        {
            GameData.AbilityBases_Obj.NegateToken.ID,
            GameData.AbilityBases_Obj.DodgeToken.ID
        };

        private static Dictionary<long, Func<AbilityData, List<ICommand>>> Revert =
            new Dictionary<long, Func<AbilityData, List<ICommand>>>()
            {
                { GameData.AbilityBases_Obj.ChangeToken.ID, data => RevertChangeToken(data, false) },
                { GameData.AbilityBases_Obj.ChangeTokenHidden.ID, data => RevertChangeToken(data, true) },
                { GameData.AbilityBases_Obj.AddEnviromentalEffect.ID, RevertEnviromentalEffect },
                { GameData.AbilityBases_Obj.AddTrait.ID, data => RemoveTrait(data, OneCharacter(data)) },
                { GameData.AbilityBases_Obj.AddTraitEveryone.ID, data => RemoveTrait(data, PartyCharacters(data)) },
                { GameData.AbilityBases_Obj.AddImmunity.ID, RemoveImmunity },
                { GameData.AbilityBases_Obj.ChangeConcentrationCost.ID, data => ChangeConcentrationCost(data, -data.Ability.Power) },
                { GameData.AbilityBases_Obj.ChangeTraitDuration.ID, data => ChangeTraitDuration(data, -data.Ability.Power) },
                { GameData.AbilityBases_Obj.ChangeStat.ID, data => ChangeStat(data, OneStatsTarget(data), -data.Ability.Power) },
                { GameData.AbilityBases_Obj.ChangeStatEveryone.ID, data => ChangeStat(data, PartyCharacters(data), -data.Ability.Power) },
                { GameData.AbilityBases_Obj.ChangeEssences.ID, data => ChangeEssences(data, -data.Ability.Power) },
                { GameData.AbilityBases_Obj.ChangeMagicCore.ID, data => ChangeMagicCore(data, -data.Ability.Power) },
                { GameData.AbilityBases_Obj.ChangeHand.ID, data => ChangeHand(data, -data.Ability.Power) },
                { GameData.AbilityBases_Obj.ChangeSustenance.ID, data => ChangeSustenance(data, -data.Ability.Power) },
                { GameData.AbilityBases_Obj.AddStoryMarker.ID, data => ChangeStoryMarker(data, false) },
                { GameData.AbilityBases_Obj.RemoveStoryMarker.ID, data => ChangeStoryMarker(data, true) },
            };

        #region Targets

        /// <summary>
        /// Power, or a roll in Power..MaxPower when MaxPower is set and the larger.
        /// </summary>
        private static int RollPower(Ability ability)
        {
            if (ability.MaxPower != 0 && ability.MaxPower > ability.Power)
            {
                return ability.Power + DM.RandomIn(ability.MaxPower - ability.Power);
            }
            return ability.Power;
        }

        /// <summary>
        /// In an encounter a character fights as its mage, so its tokens and reactions go there.
        /// </summary>
        private static IHasTokenSystem InBattle(IHasTokenSystem target)
        {
            if (target is Character character && SM.GameLogic.IsEncounter() && character.GetMage != null)
            {
                return character.GetMage;
            }
            return target;
        }

        private static MovingParty PlayerParty(AbilityData data)
        {
            return data.MapParty ?? SM.Game.PlayerParty;
        }

        private static List<Character> PartyCharacters(AbilityData data)
        {
            if (data.MageParty != null)
            {
                return data.MageParty.OfType<Mage>().Select(mage => mage.Character).ToList();
            }
            MovingParty party = PlayerParty(data);
            if (party == null)
            {
                return new List<Character>();
            }
            return party.Members.OfType<Character>().ToList();
        }

        private static List<IHasTokenSystem> Mages(AbilityData data)
        {
            if (data.MageParty != null)
            {
                return data.MageParty.Cast<IHasTokenSystem>().ToList();
            }
            return PartyCharacters(data).Cast<IHasTokenSystem>().ToList();
        }

        private static List<IHasTokenSystem> Enemies(AbilityData data)
        {
            if (data.EnemyParty != null)
            {
                return data.EnemyParty.Cast<IHasTokenSystem>().ToList();
            }
            return new List<IHasTokenSystem>();
        }

        private static List<IHasTokenSystem> Everyone(AbilityData data)
        {
            return Mages(data).Concat(Enemies(data)).ToList();
        }

        private static T PickOne<T>(List<T> list) where T : class
        {
            return list.Count == 0 ? null : list[DM.RandomOut(list.Count)];
        }

        /// <summary>
        /// The target's character, or one character of the player's party when there is no
        /// target.
        /// </summary>
        private static List<Character> OneCharacter(AbilityData data)
        {
            Character character = data.Target != null ? (data.Target as IDisciple)?.GetCharacter : PickOne(PartyCharacters(data));
            return character != null ? new List<Character>() { character } : new List<Character>();
        }

        private static List<IHasStats> OneStatsTarget(AbilityData data)
        {
            if (data.Target is IHasStats stats)
            {
                return new List<IHasStats>() { stats };
            }
            return OneCharacter(data).Cast<IHasStats>().ToList();
        }

        private static Mage MageOf(IHasTokenSystem target)
        {
            return (target as IDisciple)?.GetMage;
        }

        /// <summary>
        /// The hex the ability acts at: its location or danger, its source when that has a hex,
        /// else the player's party.
        /// </summary>
        private static HexCoord SourceCoord(AbilityData data)
        {
            if (data.Location != null)
            {
                return data.Location.Coord;
            }
            if (data.Danger != null)
            {
                return data.Danger.Coord;
            }
            if (data.Source is IHasCoord hasCoord)
            {
                return hasCoord.Coordinate;
            }
            return PlayerParty(data).Coord;
        }

        /// <summary>
        /// The nearest accessible hex to center, ring by ring from minRadius, that passes the test;
        /// each ring is searched in random order.
        /// </summary>
        private static bool FindCoordNear(HexCoord center, int minRadius, int maxRadius, Func<CoordData, bool> test, out HexCoord found)
        {
            for (int radius = minRadius; radius <= maxRadius; radius++)
            {
                List<HexCoord> ring = radius == 0 ? new List<HexCoord>() { center } : HexUtils.GetRing(center, radius).Shuffle();
                foreach (HexCoord coord in ring)
                {
                    if (SM.Game.Map.IsAccessible(coord) && test(MapUtils.CoordData(coord)))
                    {
                        found = coord;
                        return true;
                    }
                }
            }
            found = center;
            return false;
        }

        #endregion

        #region Tokens

        private static List<ICommand> ChangeToken(AbilityData data)
        {
            IHasTokenSystem target = InBattle(data.Target);
            if (target == null || !(data.Ability.Object is ConditionTokenType tokenType))
            {
                return new List<ICommand>();
            }
            return TokenLogic.ChangeToken(target, tokenType, RollPower(data.Ability), data.Source);
        }

        private static List<ICommand> RevertChangeToken(AbilityData data, bool hidden)
        {
            IHasTokenSystem target = InBattle(data.Target);
            if (target == null || !(data.Ability.Object is ConditionTokenType tokenType))
            {
                return new List<ICommand>();
            }
            if (hidden)
            {
                return HiddenTokens(target, tokenType, -data.Ability.Power, data.Source);
            }
            return TokenLogic.ChangeToken(target, tokenType, -data.Ability.Power, data.Source);
        }

        /// <summary>
        /// Set straight on the target, without the absorb, reflect and negate pass and without being
        /// shown as a played token, e.g. an entity's start tokens.
        /// </summary>
        private static List<ICommand> ChangeTokenHidden(AbilityData data)
        {
            IHasTokenSystem target = InBattle(data.Target);
            if (target == null || !(data.Ability.Object is ConditionTokenType tokenType))
            {
                return new List<ICommand>();
            }
            return HiddenTokens(target, tokenType, RollPower(data.Ability), data.Source);
        }

        private static List<ICommand> HiddenTokens(IHasTokenSystem target, ConditionTokenType tokenType, int power, object source)
        {
            if (power > 0)
            {
                return new List<ICommand>() { new AddTokenCommand(target, tokenType, power, source) };
            }
            if (power < 0)
            {
                return new List<ICommand>() { new RemoveTokenCommand(target, tokenType, -power, source, true) };
            }
            return new List<ICommand>();
        }

        private static List<ICommand> ChangeTokenEach(AbilityData data, List<IHasTokenSystem> targets)
        {
            var commands = new List<ICommand>();
            if (!(data.Ability.Object is ConditionTokenType tokenType))
            {
                return commands;
            }
            foreach (IHasTokenSystem target in targets)
            {
                commands.AddRange(TokenLogic.ChangeToken(target, tokenType, RollPower(data.Ability), data.Source));
            }
            return commands;
        }

        private static List<ICommand> ChangeTokenRandom(AbilityData data, List<IHasTokenSystem> targets)
        {
            IHasTokenSystem target = PickOne(targets);
            if (target == null || !(data.Ability.Object is ConditionTokenType tokenType))
            {
                return new List<ICommand>();
            }
            return TokenLogic.ChangeToken(target, tokenType, RollPower(data.Ability), data.Source);
        }

        /// <summary>
        /// The power is dealt one token at a time, each to a target picked anew, so one target can
        /// get several (as EnviromentalEffectType.GetTokenCommands spreads its tokens).
        /// </summary>
        private static List<ICommand> ChangeTokenDivide(AbilityData data, List<IHasTokenSystem> targets)
        {
            var commands = new List<ICommand>();
            if (targets.Count == 0 || !(data.Ability.Object is ConditionTokenType tokenType))
            {
                return commands;
            }
            int power = RollPower(data.Ability);
            for (int i = 0; i < Math.Abs(power); i++)
            {
                commands.AddRange(TokenLogic.ChangeToken(PickOne(targets), tokenType, Math.Sign(power), data.Source));
            }
            return commands;
        }

        private static List<ICommand> DrainFatigue(AbilityData data)
        {
            var commands = new List<ICommand>();
            List<IHasTokenSystem> targets = data.Target != null ? new List<IHasTokenSystem>() { InBattle(data.Target) } : Mages(data);
            int power = Math.Abs(RollPower(data.Ability));
            foreach (IHasTokenSystem target in targets)
            {
                commands.AddRange(TokenLogic.ChangeToken(target, GameData.ConditionTokens_Obj.Fatigue, -power, data.Source));
            }
            return commands;
        }

        /// <summary>
        /// Removes the Object token (every token when there is none), up to Power of each (all of
        /// it when Power is 0). Run by a TokenPlayed modifier, the played token is the cause.
        /// </summary>
        private static List<ICommand> RemoveTokens(AbilityData data)
        {
            var commands = new List<ICommand>();
            IHasTokenSystem target = InBattle(data.Target);
            if (target == null)
            {
                return commands;
            }
            ConditionTokenType cause = (data.Source as ModifierContainer)?.Modifier.Object as ConditionTokenType;
            ConditionTokenType only = data.Ability.Object as ConditionTokenType;
            int power = RollPower(data.Ability);
            foreach (ConditionToken token in target.GetTokenSystem.Tokens.ToList())
            {
                if (only != null && token.Type != only)
                {
                    continue;
                }
                int value = power > 0 ? Math.Min(power, token.Power) : token.Power;
                if (cause != null)
                {
                    commands.Add(new RemovedByTokenCommand(target, cause, token.Type, value));
                }
                else
                {
                    commands.Add(new RemoveTokenCommand(target, token.Type, value, data.Source));
                }
            }
            return commands;
        }

        /// <summary>
        /// ProcessAddingTokenCommand takes the newest true ResultCommand queued while a token is
        /// played and negates that token.
        /// </summary>
        private static List<ICommand> NegateToken(AbilityData data)
        {
            return new List<ICommand>() { new ResultCommand(DM.RollChance(data.Ability.Chance), data.Source) };
        }

        private static List<ICommand> DodgeToken(AbilityData data)
        {
            bool dodged = DM.RollChance(data.Ability.Chance);
            var commands = new List<ICommand>() { new ResultCommand(dodged, data.Source) };
            if (dodged)
            {
                ConditionTokenType token = data.Ability.Object as ConditionTokenType ?? (data.Source as ModifierContainer)?.Modifier.Object as ConditionTokenType;
                commands.Add(new DodgeTokenCommand(InBattle(data.Target), token, data.Source));
            }
            return commands;
        }

        /// <summary>
        /// Power (all when 0) of every token on the target, or only of the tokens that last for an
        /// encounter.
        /// </summary>
        private static List<ICommand> HealTokens(AbilityData data, bool onlyEncounter)
        {
            var commands = new List<ICommand>();
            IHasTokenSystem target = InBattle(data.Target);
            if (target == null)
            {
                return commands;
            }
            int power = RollPower(data.Ability);
            foreach (ConditionToken token in target.GetTokenSystem.Tokens.ToList())
            {
                if (onlyEncounter && !token.Type.OnlyEncounter)
                {
                    continue;
                }
                commands.Add(new RemoveTokenCommand(target, token.Type, power > 0 ? Math.Min(power, token.Power) : token.Power, data.Source));
            }
            return commands;
        }

        private static List<ICommand> FullRest(AbilityData data)
        {
            var commands = new List<ICommand>();
            foreach (Character character in PartyCharacters(data))
            {
                foreach (ConditionToken token in character.TokenSystem.Tokens.ToList())
                {
                    commands.Add(new RemoveTokenCommand(character, token.Type, token.Power, data.Source));
                }
            }
            return commands;
        }

        /// <summary>
        /// Fatigue is what concentration costs (Mage.GetExtraActionCost); Power of it (all when
        /// 0) leaves every character of the party.
        /// </summary>
        private static List<ICommand> HealConcentration(AbilityData data)
        {
            var commands = new List<ICommand>();
            int power = RollPower(data.Ability);
            foreach (Character character in PartyCharacters(data))
            {
                ConditionToken fatigue = character.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Fatigue);
                if (fatigue != null)
                {
                    commands.Add(new RemoveTokenCommand(character, fatigue.Type, power > 0 ? Math.Min(power, fatigue.Power) : fatigue.Power, data.Source));
                }
            }
            return commands;
        }

        #endregion

        #region Traits and stats

        /// <summary>
        /// One command per character, made from the ability's Object when it is a T; none otherwise
        /// (the characters are only picked then).
        /// </summary>
        private static List<ICommand> PerCharacter<T>(AbilityData data, Func<List<Character>> characters, Func<T, Character, ICommand> create) where T : class
        {
            var commands = new List<ICommand>();
            if (data.Ability.Object is T obj)
            {
                foreach (Character character in characters())
                {
                    commands.Add(create(obj, character));
                }
            }
            return commands;
        }

        private static List<ICommand> AddTrait(AbilityData data, List<Character> characters)
        {
            return PerCharacter(data, () => characters, (Trait trait, Character character) => new AddTraitCommand(data.Source, character, trait, data.Ability.Power));
        }

        private static List<ICommand> RemoveTrait(AbilityData data, List<Character> characters)
        {
            return PerCharacter(data, () => characters, (Trait trait, Character character) => new RemoveTraitCommand(character, trait, data.Source));
        }

        private static List<ICommand> AddImmunity(AbilityData data)
        {
            return PerCharacter(data, () => OneCharacter(data), (ConditionTokenType token, Character character) => new AddImmunityCommand(character, token));
        }

        private static List<ICommand> RemoveImmunity(AbilityData data)
        {
            return PerCharacter(data, () => OneCharacter(data), (ConditionTokenType token, Character character) => new RemoveImmunityCommand(character, token));
        }

        /// <summary>
        /// The Object trait, or every trait of that kind the character has; each is healed as
        /// TraitSystem.HealTrait does it (a stage back, or removed).
        /// </summary>
        private static List<ICommand> HealTraits<T>(AbilityData data) where T : Trait
        {
            var commands = new List<ICommand>();
            foreach (Character character in OneCharacter(data))
            {
                foreach (Trait trait in character.TraitSystem.Traits.Where(t => t is T && (data.Ability.Object == null || t == data.Ability.Object)).Distinct().ToList())
                {
                    if (TraitExtensions.CanRegress(trait))
                    {
                        commands.Add(new ProgressionTraitCommand(data.Source, character, trait, TraitExtensions.GetRegression(trait)));
                    }
                    else
                    {
                        commands.Add(new RemoveTraitCommand(character, trait, data.Source));
                    }
                }
            }
            return commands;
        }

        private static List<ICommand> ChangeTraitDuration(AbilityData data, int change)
        {
            return PerCharacter(data, () => OneCharacter(data), (Trait trait, Character character) => new SimpleActionCommand(() => character.TraitSystem.ChangeDuration(trait, change)));
        }

        private static List<ICommand> ChangeStat(AbilityData data, IEnumerable<IHasStats> targets, int change)
        {
            var commands = new List<ICommand>();
            if (!(data.Ability.Object is StatType stat) || change == 0)
            {
                return commands;
            }
            foreach (IHasStats target in targets)
            {
                if (stat == GameData.Stats_Obj.Mood)
                {
                    commands.Add(new ChangeMoodCommand(target, change, data.Source));
                }
                else
                {
                    commands.Add(new SimpleActionCommand(() => target.SetStatValue(stat, target.GetStatValue(stat) + change)));
                }
            }
            return commands;
        }

        private static List<ICommand> ChangeFace(AbilityData data)
        {
            return PerCharacter(data, () => OneCharacter(data), (FaceChange faceChange, Character character) => new ChangeFaceCommand(character, faceChange));
        }

        private static List<ICommand> LearnSpell(AbilityData data, clRarity rarity)
        {
            SpellType spell = data.Ability.Object as SpellType;
            if (spell == null)
            {
                // A spell of the game not known yet, of the rarity asked for.
                spell = PickOne(GameData.ElementSpells.Where(s => !SM.Game.KnownSpells.Contains(s) && (rarity == null || s.Rarity == rarity)).ToList());
            }
            return spell != null ? new List<ICommand>() { new LearnSpellCommand(spell) } : new List<ICommand>();
        }

        #endregion

        #region Mood

        private static List<ICommand> Mood(IEnumerable<Character> characters, int value, object source)
        {
            return characters.Select(character => (ICommand)new ChangeMoodCommand(character, value, source)).ToList();
        }

        /// <summary>
        /// In an encounter: "big" is more enemies than mages, "bigger" at least
        /// CONST.BIGGER_OPPONENT_GROUP enemies. The target reacts with Power mood, or with Power
        /// Object tokens.
        /// </summary>
        private static List<ICommand> GroupsReaction(AbilityData data, bool bigger, bool token)
        {
            if (!SM.GameLogic.IsEncounter())
            {
                return new List<ICommand>();
            }
            int enemies = Enemies(data).Count;
            bool reacts = bigger ? enemies >= CONST.BIGGER_OPPONENT_GROUP : enemies > Mages(data).Count;
            if (!reacts)
            {
                return new List<ICommand>();
            }
            if (token)
            {
                return ChangeToken(data);
            }
            return Mood(OneCharacter(data), RollPower(data.Ability), data.Source);
        }

        /// <summary>
        /// The target's mood changes when an enemy of the Object realm is (or was) in the
        /// encounter.
        /// </summary>
        private static List<ICommand> MoodRealm(AbilityData data)
        {
            if (!SM.GameLogic.IsEncounter() || !(data.Ability.Object is CreatureRealm realm))
            {
                return new List<ICommand>();
            }
            bool met = CardBattleState.instance.Enemies.Concat(CardBattleState.instance.DeadEnemies)
                .Any(entity => entity is Enemy enemy && enemy.Creature?.Type.Realm == realm);
            return met ? Mood(OneCharacter(data), RollPower(data.Ability), data.Source) : new List<ICommand>();
        }

        private static List<ICommand> StayInBiome(AbilityData data)
        {
            CoordData coordData = MapUtils.CoordData(PlayerParty(data).Coord);
            if (coordData == null || !(data.Ability.Object is clBiomeType biome) || coordData.BiomeType != biome)
            {
                return new List<ICommand>();
            }
            return Mood(OneCharacter(data), RollPower(data.Ability), data.Source);
        }

        private static List<ICommand> StayInDanger(AbilityData data)
        {
            CoordData coordData = MapUtils.CoordData(PlayerParty(data).Coord);
            if (coordData == null || !coordData.Dangers.Any(danger => data.Ability.Object == null || danger.Type == data.Ability.Object))
            {
                return new List<ICommand>();
            }
            return Mood(OneCharacter(data), RollPower(data.Ability), data.Source);
        }

        /// <summary>
        /// The target (every party character when there is none) reacts to a death: Power mood, or
        /// CONST.DEATH_MOOD_PENALTY when the ability has no power.
        /// </summary>
        private static List<ICommand> DeathReaction(AbilityData data)
        {
            int power = RollPower(data.Ability);
            List<Character> characters = data.Target != null ? OneCharacter(data) : PartyCharacters(data);
            characters.Remove(data.Source as Character);
            return Mood(characters, power != 0 ? power : CONST.DEATH_MOOD_PENALTY, data.Source);
        }

        private static List<ICommand> ChangeMoodExceptTarget(AbilityData data)
        {
            Character target = (data.Target as IDisciple)?.GetCharacter;
            return Mood(PartyCharacters(data).Where(character => character != target), RollPower(data.Ability), data.Source);
        }

        /// <summary>
        /// GetInspirationCommand relieves fatigue of the mages it is given (the ones without
        /// NoMoraleBoost).
        /// </summary>
        private static List<ICommand> GetInspired(AbilityData data)
        {
            Mage mage = MageOf(InBattle(data.Target));
            if (!SM.GameLogic.IsEncounter() || mage == null)
            {
                return new List<ICommand>();
            }
            return new List<ICommand>() { new GetInspirationCommand(new ReactiveCollection<BaseEntity>(new BaseEntity[] { mage })) };
        }

        private static List<ICommand> MoraleBoost(AbilityData data)
        {
            if (!SM.GameLogic.IsEncounter() || data.MageParty == null)
            {
                return new List<ICommand>();
            }
            return new List<ICommand>() { new GetInspirationCommand(data.MageParty) };
        }

        #endregion

        #region Encounter

        private static List<ICommand> AddEnviromentalEffect(AbilityData data)
        {
            if (!SM.GameLogic.IsEncounter() || !(data.Ability.Object is EnviromentalEffectType effectType))
            {
                return new List<ICommand>();
            }
            return new List<ICommand>() { new SpawnEnviromentalEffectCommand(data.Source, effectType, data.Ability.Power) };
        }

        private static List<ICommand> RevertEnviromentalEffect(AbilityData data)
        {
            if (!SM.GameLogic.IsEncounter() || !(data.Ability.Object is EnviromentalEffectType effectType))
            {
                return new List<ICommand>();
            }
            return new List<ICommand>() { new RemoveEnviromentalEffectCommand(effectType) };
        }

        /// <summary>
        /// The Object effect, or with none every effect of the encounter.
        /// </summary>
        private static List<ICommand> RemoveEnvironment(AbilityData data)
        {
            if (!SM.GameLogic.IsEncounter())
            {
                return new List<ICommand>();
            }
            if (data.Ability.Object is EnviromentalEffectType effectType)
            {
                return new List<ICommand>() { new RemoveEnviromentalEffectCommand(effectType) };
            }
            return CardBattleState.instance.Effects.Select(effect => (ICommand)new RemoveEnviromentalEffectCommand(effect)).ToList();
        }

        private static List<ICommand> AddEnemy(AbilityData data)
        {
            var commands = new List<ICommand>();
            if (!SM.GameLogic.IsEncounter())
            {
                return commands;
            }
            int count = Math.Max(1, RollPower(data.Ability));
            for (int i = 0; i < count; i++)
            {
                if (data.Ability.Object is CreatureType creatureType)
                {
                    commands.Add(new SpawnEnemyCommand(new Creature { Type = creatureType }));
                }
                else if (data.Ability.Object is EncounterEntityType entityType)
                {
                    commands.Add(new SpawnEnemyCommand(entityType));
                }
            }
            return commands;
        }

        private static List<ICommand> KillEntity(AbilityData data)
        {
            if (!SM.GameLogic.IsEncounter() || !(InBattle(data.Target) is BaseEntity entity))
            {
                return new List<ICommand>();
            }
            DeathType deathType = data.Ability.Object as DeathType ?? GameData.DeathTypes_Obj.Destroyed;
            return new List<ICommand>() { new EncounterDeathCommand(entity, deathType, data.Source) };
        }

        private static List<ICommand> Retreat(AbilityData data)
        {
            if (!SM.GameLogic.IsEncounter() || !(InBattle(data.Target) is BaseEntity entity))
            {
                return new List<ICommand>();
            }
            return new List<ICommand>() { new RetreatEntityCommand(entity) };
        }

        /// <summary>
        /// The target's mage leaves the encounter once its next spell has been played.
        /// </summary>
        private static List<ICommand> RetreatAfter(AbilityData data)
        {
            Mage mage = MageOf(InBattle(data.Target));
            if (!SM.GameLogic.IsEncounter() || mage == null)
            {
                return new List<ICommand>();
            }
            return new List<ICommand>()
            {
                new TriggerActionCommand(typeof(PlaySpellCommand),
                    command => ((PlaySpellCommand)command).Owner == mage,
                    () => SM.GameLogic.AddCommand(new RetreatEntityCommand(mage)))
            };
        }

        /// <summary>
        /// The target's prepared attack (or a mage's complete spell) misses: it is spent without
        /// effect.
        /// </summary>
        private static List<ICommand> MissAttack(AbilityData data)
        {
            BaseEntity entity = InBattle(data.Target) as BaseEntity;
            if (!SM.GameLogic.IsEncounter() || entity == null)
            {
                return new List<ICommand>();
            }
            PlaySpellData spellData = null;
            if (entity is EncounterEntity encounterEntity && encounterEntity.Attack.Value != null)
            {
                spellData = new PlaySpellData { Owner = entity, Spell = encounterEntity.Attack.Value.Attack.Spell, Target = encounterEntity.GetTarget() };
            }
            else if (entity is Mage mage && mage.SpellScheme.Value != null && mage.SpellScheme.Value.IsComplete.Value)
            {
                spellData = new PlaySpellData { Owner = entity, Spell = mage.SpellScheme.Value.SpellType };
            }
            if (spellData == null)
            {
                return new List<ICommand>();
            }
            if (spellData.Target != null)
            {
                spellData.Targets.Add(spellData.Target);
            }
            return new List<ICommand>() { new MissSpellCommand(spellData, data.Source) };
        }

        private static List<ICommand> Enrage(AbilityData data)
        {
            if (!SM.GameLogic.IsEncounter() || !(InBattle(data.Target) is Enemy enemy))
            {
                return new List<ICommand>();
            }
            return new List<ICommand>() { new EnrageCommand(enemy) };
        }

        /// <summary>
        /// The target's choice of target was wrong: it is logged and the entity picks again.
        /// </summary>
        private static List<ICommand> WrongTarget(AbilityData data)
        {
            var commands = new List<ICommand>() { new WrongTargetCommand(data.Source) };
            if (SM.GameLogic.IsEncounter() && InBattle(data.Target) is EncounterEntity entity)
            {
                commands.Add(new RetargetCommand(entity));
            }
            return commands;
        }

        private static List<ICommand> ChangeConcentrationCost(AbilityData data, int change)
        {
            Mage mage = MageOf(InBattle(data.Target));
            if (mage == null || change == 0)
            {
                return new List<ICommand>();
            }
            return new List<ICommand>()
            {
                new SimpleActionCommand(() =>
                {
                    mage.ActionCostDefault += change;
                    mage.ActionBaseCost.Value += change;
                })
            };
        }

        /// <summary>
        /// Only the current turn's cost changes; NewTurn resets it to ActionCostDefault.
        /// </summary>
        private static List<ICommand> ChangeConcentrationCostPower(AbilityData data)
        {
            Mage mage = MageOf(InBattle(data.Target));
            int change = RollPower(data.Ability);
            if (mage == null || change == 0)
            {
                return new List<ICommand>();
            }
            return new List<ICommand>() { new SimpleActionCommand(() => mage.ActionBaseCost.Value += change) };
        }

        private static List<ICommand> ChangeHand(AbilityData data, int change)
        {
            Mage mage = MageOf(InBattle(data.Target));
            if (mage == null || change == 0)
            {
                return new List<ICommand>();
            }
            return new List<ICommand>() { new SimpleActionCommand(() => mage.ChangeMaxHand(change)) };
        }

        /// <summary>
        /// Offers Power elements of the game, picked at random, to swap one of the character's
        /// elements with (UIBookElementsSwap).
        /// </summary>
        private static List<ICommand> SwapElementsRandom(AbilityData data)
        {
            List<CardType> pool = GameData.Cards.ToList();
            var elements = new List<CardType>();
            int count = Math.Max(1, RollPower(data.Ability));
            while (elements.Count < count && pool.Count > 0)
            {
                CardType element = pool[DM.RandomOut(pool.Count)];
                pool.Remove(element);
                elements.Add(element);
            }
            return new List<ICommand>() { new AllowSwapElementsCommand(data.Source, elements) };
        }

        /// <summary>
        /// The environmental condition that holds this modifier counts up by Power (one when 0); it
        /// fires when the count equals its power, so the count stops there.
        /// </summary>
        private static List<ICommand> IncreaseECCount(AbilityData data)
        {
            if (!((data.Source as ModifierContainer)?.Source is EnviromentalCondition condition))
            {
                return new List<ICommand>();
            }
            int power = RollPower(data.Ability);
            int change = power != 0 ? power : 1;
            return new List<ICommand>()
            {
                new SimpleActionCommand(() => condition.Count.Value = Math.Min(condition.Count.Value + change, condition.Power.Value))
            };
        }

        #endregion

        #region Map

        private static List<ICommand> CollectDeposit(AbilityData data)
        {
            Deposit deposit = data.Location as Deposit ?? data.Source as Deposit;
            MovingParty party = PlayerParty(data);
            if (deposit == null || party == null)
            {
                return new List<ICommand>();
            }
            return new List<ICommand>()
            {
                new SimpleActionCommand(() =>
                {
                    clItem item = deposit.CollectDeposit();
                    SM.GameLogic.AddCommand(new AddItemToInventoryCommand(deposit, party, item.ItemType, item.Quantity));
                })
            };
        }

        /// <summary>
        /// Loot goes to the encounter's pool in an encounter (the winner takes it) and to the
        /// player's party on the map and from a won location (the pool is handed out before
        /// LocationEntityType.GetCommands' commands run): a LootTable is rolled, an item type comes Power
        /// times (once when 0). On the map the party also takes the items lying at the location.
        /// </summary>
        private static List<ICommand> GetLoot(AbilityData data)
        {
            var commands = new List<ICommand>();
            bool toPool = SM.GameLogic.IsEncounter() && !(data.Source is LocationEntityType);
            IHaveInventory receiver = toPool ? (IHaveInventory)CardBattleState.instance : PlayerParty(data);
            if (receiver == null)
            {
                return commands;
            }
            if (data.Ability.Object is LootTable lootTable)
            {
                commands.Add(new AddItemsToInventoryCommand(receiver, lootTable.RollItems(), data.Source));
            }
            else if (data.Ability.Object is clItemType itemType)
            {
                int count = RollPower(data.Ability);
                commands.Add(new AddItemToInventoryCommand(data.Source, receiver, itemType, count > 0 ? count : 1));
            }
            if (!SM.GameLogic.IsEncounter() && data.Location?.Inventory != null)
            {
                foreach (clItem item in data.Location.Inventory.Items.ToList())
                {
                    commands.Add(new MoveItemCommand(data.Location, receiver, item, item.Quantity, data.Source));
                }
            }
            return commands;
        }

        /// <summary>
        /// Power of the Object item type (one when 0) leave the party's inventory; with no item
        /// the target loses its equipment.
        /// </summary>
        private static List<ICommand> RemoveItem(AbilityData data)
        {
            if (data.Ability.Object is clItemType itemType)
            {
                Inventory inventory = PlayerParty(data)?.Inventory;
                int count = RollPower(data.Ability);
                if (inventory == null)
                {
                    return new List<ICommand>();
                }
                return new List<ICommand>() { new SimpleActionCommand(() => inventory.RemoveItem(itemType, count > 0 ? count : 1)) };
            }
            return OneCharacter(data).Select(character => (ICommand)new DestroyEquipmentCommand(character)).ToList();
        }

        /// <summary>
        /// In an encounter the new character joins when it ends (CardBattleState.PartyGetsCharacters);
        /// from a won location it joins at once, as the encounter's recruits are handed out before
        /// those commands run. With no NewCharacter Object the character is generated, as
        /// AddNewCharacterCommand does for a null form.
        /// </summary>
        private static List<ICommand> AddCharacter(AbilityData data, int count)
        {
            NewCharacter newCharacter = data.Ability.Object as NewCharacter;
            if (SM.GameLogic.IsEncounter() && !(data.Source is LocationEntityType))
            {
                return new List<ICommand>() { new SimpleActionCommand(() => CardBattleState.instance.NewCharacters.AddRange(Enumerable.Repeat(newCharacter, count))) };
            }
            MovingParty party = PlayerParty(data);
            return party != null ? Enumerable.Range(0, count).Select(i => (ICommand)new AddNewCharacterCommand(newCharacter, party)).ToList() : new List<ICommand>();
        }

        /// <summary>
        /// A creature party of the Object (creature type Power times, family or spawn rule list)
        /// at the ability's hex, or for children at a free hex within
        /// CONST.SUMMON_CHILDREN_RADIUS of it.
        /// </summary>
        private static List<ICommand> AddCreatures(AbilityData data, bool children)
        {
            Asset obj = data.Ability.Object;
            if (!(obj is CreatureType || obj is CreatureFamily || obj is SpawnRuleList || obj is ComplexSpawnRuleList))
            {
                return new List<ICommand>();
            }
            HexCoord center = SourceCoord(data);
            int count = Math.Max(1, RollPower(data.Ability));
            return new List<ICommand>()
            {
                new SimpleActionCommand(() =>
                {
                    HexCoord coord = center;
                    if (children && !FindCoordNear(center, 1, CONST.SUMMON_CHILDREN_RADIUS, coordData => coordData.Party == null, out coord))
                    {
                        return;
                    }
                    switch (obj)
                    {
                        case CreatureType creatureType:
                            MapLogic.CreateCreatureParty(creatureType, coord, count);
                            break;
                        case CreatureFamily family:
                            MapLogic.CreateCreatureParty(family, coord, count);
                            break;
                        case SpawnRuleList spawnRuleList:
                            MapLogic.CreateCreatureParty(spawnRuleList.GetCreatures(), coord);
                            break;
                        case ComplexSpawnRuleList complexSpawnRuleList:
                            MapLogic.CreateCreatureParty(complexSpawnRuleList.GetCreatures(), coord);
                            break;
                    }
                })
            };
        }

        /// <summary>
        /// Creature parties of the Object realm that can see the player's party flee from it for
        /// Power turns.
        /// </summary>
        private static List<ICommand> FearRealm(AbilityData data)
        {
            var commands = new List<ICommand>();
            MovingParty party = PlayerParty(data);
            if (!(data.Ability.Object is CreatureRealm realm) || party == null || SM.Game.Map == null)
            {
                return commands;
            }
            foreach (CreatureParty creatureParty in SM.Game.Map.AIParties.OfType<CreatureParty>())
            {
                if (creatureParty.Members.OfType<Creature>().Any(creature => creature.Type.Realm == realm) && creatureParty.IsHexInsideArea(party.Coord))
                {
                    commands.Add(new SetOverrideBehaviourCommand(creatureParty.BehaviourController,
                        new OverrideBehaviour { Behaviour = eMoveBehaviour.Fear, Duration = data.Ability.Power }));
                }
            }
            return commands;
        }

        private static List<ICommand> CreateDeposit(AbilityData data)
        {
            if (!(data.Ability.Object is clItemType itemType))
            {
                return new List<ICommand>();
            }
            HexCoord center = SourceCoord(data);
            return new List<ICommand>()
            {
                new SimpleActionCommand(() =>
                {
                    if (FindCoordNear(center, 0, CONST.FIELD_OF_VIEW, coordData => coordData.Location == null, out HexCoord coord))
                    {
                        var deposit = new Deposit { Type = GameData.LocationTypes_Obj.Deposit, Coord = coord, ResourceItem = itemType };
                        deposit.UpdateDeposit(data.Ability.Power);
                        MapLogic.AddLocationToCoord(deposit, coord);
                    }
                })
            };
        }

        private static List<ICommand> UpdateDeposit(AbilityData data)
        {
            Deposit deposit = data.Location as Deposit ?? data.Source as Deposit;
            if (deposit == null)
            {
                return new List<ICommand>();
            }
            int power = RollPower(data.Ability);
            return new List<ICommand>() { new SimpleActionCommand(() => deposit.UpdateDeposit(power)) };
        }

        /// <summary>
        /// A location of the Object type on the free hex nearest to the party from Power hexes
        /// away; Power 0 is the party's own hex, whose place it replaces. Shown on the map.
        /// </summary>
        private static List<ICommand> CreateLocation(AbilityData data)
        {
            if (!(data.Ability.Object is clLocationType locationType))
            {
                return new List<ICommand>();
            }
            HexCoord center = SourceCoord(data);
            return new List<ICommand>()
            {
                new SimpleActionCommand(() =>
                {
                    if (FindCoordNear(center, Math.Max(0, data.Ability.Power), Math.Max(0, data.Ability.Power) + CONST.FIELD_OF_VIEW,
                            coordData => coordData.Coord == center || coordData.Location == null && coordData.Party == null, out HexCoord coord))
                    {
                        Location location = MapLogic.AddLocationToCoord(locationType, coord);
                        SM.GameLogic.AddCommand(new FocusOnCoordCommand(location));
                    }
                })
            };
        }

        private static List<ICommand> ShowLocation(AbilityData data)
        {
            MovingParty party = PlayerParty(data);
            if (!(data.Ability.Object is clLocationType locationType) || SM.Game.Map == null)
            {
                return new List<ICommand>();
            }
            Location nearest = SM.Game.Map.Locations.Where(location => location.Type == locationType)
                .OrderBy(location => party != null ? HexCoord.Distance(location.Coord, party.Coord) : 0).FirstOrDefault();
            return nearest != null ? new List<ICommand>() { new FocusOnCoordCommand(nearest, true, data.Ability.Power) } : new List<ICommand>();
        }

        private static List<ICommand> DestroyLocation(AbilityData data)
        {
            Location location = data.Location ?? data.Source as Location;
            if (location == null && data.Source is BaseStoryLine)
            {
                // A story is played where the party stands.
                location = MapUtils.CoordData(PlayerParty(data).Coord)?.Location;
            }
            return location != null ? new List<ICommand>() { new SimpleActionCommand(location.DestroyLocation) } : new List<ICommand>();
        }

        private static List<ICommand> ChangeEssences(AbilityData data, int change)
        {
            if (!(data.Ability.Object is Essence essence))
            {
                return new List<ICommand>();
            }
            return new List<ICommand>() { new ChangeEssenceCommand(essence, change, SM.Game.ScoreContainer, data.Source) };
        }

        private static List<ICommand> ChangeMagicCore(AbilityData data, int change)
        {
            return new List<ICommand>() { new ChangeMagicScoreCommand(change, SM.Game.ScoreContainer, data.Source) };
        }

        /// <summary>
        /// The force's score changes, and characters driven by that force take it with mood
        /// (CONST.DRIVING_FORCE_MOOD, as a dialogue choice gives it).
        /// </summary>
        private static List<ICommand> DrivingForceInfluence(AbilityData data)
        {
            if (!(data.Ability.Object is DrivingForce force))
            {
                return new List<ICommand>();
            }
            int change = RollPower(data.Ability);
            var commands = new List<ICommand>() { new ChangeDrivingForceCommand(force, change, SM.Game.ScoreContainer, data.Source) };
            if (SM.Game.PlayerParty != null && change != 0)
            {
                commands.AddRange(SM.Game.PlayerParty.DrivingForceInfluence(force, Math.Sign(change) * CONST.DRIVING_FORCE_MOOD));
            }
            return commands;
        }

        private static List<ICommand> GetNextQuest(AbilityData data)
        {
            return data.Ability.Object is QuestStage stage ? new List<ICommand>() { new AddQuestCommand(stage) } : new List<ICommand>();
        }

        private static List<ICommand> FinishQuest(AbilityData data)
        {
            if (!(data.Ability.Object is QuestStage stage))
            {
                return new List<ICommand>();
            }
            return new List<ICommand>()
            {
                new SimpleActionCommand(() =>
                {
                    foreach (QuestGoal quest in SM.Game.Quests.Where(quest => quest.Stage == stage).ToList())
                    {
                        quest.CompleteGoal();
                    }
                })
            };
        }

        /// <summary>
        /// The swamp's monoliths fall one root at a time: the first tells MonolithDestroyed (which gives SecondMonolith),
        /// the second BarrierOff (which finishes it) and takes the barrier down.
        /// </summary>
        private static List<ICommand> MonolithSwampDestroyed(AbilityData data)
        {
            return new List<ICommand>()
            {
                new SimpleActionCommand(() =>
                {
                    MarkerSystem markers = SM.Game.MarkerSystem;
                    if (!markers.HasStoryMarker(GameData.StoryMarkers_Obj.FirstMonolithDestroyed))
                    {
                        markers.AddStoryMarker(GameData.StoryMarkers_Obj.FirstMonolithDestroyed);
                        SM.GameLogic.AddCommand(new StartStoryCommand(GameData.Stories_Obj.MonolithDestroyed_Story));
                        return;
                    }
                    markers.AddStoryMarker(GameData.StoryMarkers_Obj.SecondMonolithDestroyed);
                    markers.AddStoryMarker(GameData.StoryMarkers_Obj.AllMonolithsDestroyed);
                    SM.GameLogic.AddCommands(new List<ICommand>() { new StartStoryCommand(GameData.Stories_Obj.BarrierOff_Story),
                        new ModifyMapCommand(GameData.MapModifications_Obj.RemoveBarrier_MapModifier) });
                })
            };
        }

        private static List<ICommand> ChangeSustenance(AbilityData data, int change)
        {
            MovingParty party = PlayerParty(data);
            if (party == null || change == 0)
            {
                return new List<ICommand>();
            }
            return new List<ICommand>() { new SimpleActionCommand(() => party.ChangeHunger(change)) };
        }

        private static List<ICommand> ChangeStoryMarker(AbilityData data, bool add)
        {
            if (!(data.Ability.Object is StoryMarker marker))
            {
                return new List<ICommand>();
            }
            if (add)
            {
                return new List<ICommand>() { new SimpleActionCommand(() => SM.Game.MarkerSystem.AddStoryMarker(marker)) };
            }
            return new List<ICommand>() { new SimpleActionCommand(() => SM.Game.MarkerSystem.RemoveStoryMarker(marker)) };
        }

        /// <summary>
        /// The encounter with what stands at the party's hex, as the encounter form starts it.
        /// </summary>
        private static List<ICommand> StartEncounter(AbilityData data, bool initiative)
        {
            MovingParty party = PlayerParty(data);
            if (party == null || SM.GameLogic.IsEncounter())
            {
                return new List<ICommand>();
            }
            return new List<ICommand>()
            {
                new SimpleActionCommand(() =>
                {
                    StartEncounterData encounter = MapLogic.GetEncounter(party, party.Coord);
                    if (encounter.Location?.IsCompleted == false || encounter.CreatureParty != null)
                    {
                        encounter.HaveInitiative = initiative;
                        SM.GameLogic.AddCommand(new NextStateCommand(new CardBattleState(encounter)));
                    }
                })
            };
        }

        /// <summary>
        /// The target leaves the party; with no target the character who joined last.
        /// </summary>
        private static List<ICommand> ExpelCharacter(AbilityData data)
        {
            Character character = (data.Target as IDisciple)?.GetCharacter ?? PartyCharacters(data).LastOrDefault();
            return character != null ? new List<ICommand>() { new SimpleActionCommand(character.Expel) } : new List<ICommand>();
        }

        private static List<ICommand> KillLastCharacter(AbilityData data)
        {
            Character character = PartyCharacters(data).LastOrDefault();
            return character != null ? new List<ICommand>() { new CharacterDeathCommand(character, data.Source) } : new List<ICommand>();
        }

        private static List<ICommand> StopAgony(AbilityData data)
        {
            return new List<ICommand>()
            {
                new SimpleActionCommand(() =>
                {
                    foreach (AgonyGenerator generator in SM.Game.Map.AreaGenerators.OfType<AgonyGenerator>().ToList())
                    {
                        generator.Destroy();
                        SM.Game.Map.AreaGenerators.Remove(generator);
                    }
                })
            };
        }

        /// <summary>
        /// The hexes of the trigger that ran it (the party's hex otherwise) get the Object music.
        /// </summary>
        private static List<ICommand> ChangeAudio(AbilityData data)
        {
            if (!(data.Ability.Object is Music music))
            {
                return new List<ICommand>();
            }
            // Taken now: a trigger empties its hexes after its abilities have run.
            List<HexCoord> coords = data.Source is MapTrigger trigger && trigger.Coords.Count > 0
                ? trigger.Coords.ToList()
                : new List<HexCoord>() { PlayerParty(data).Coord };
            return new List<ICommand>()
            {
                new SimpleActionCommand(() =>
                {
                    foreach (HexCoord coord in coords)
                    {
                        CoordData coordData = MapUtils.CoordData(coord);
                        if (coordData != null)
                        {
                            coordData.Music = music.ID;
                        }
                    }
                })
            };
        }

        private static List<ICommand> RemoveTrigger(AbilityData data)
        {
            return data.Source is MapTrigger trigger ? new List<ICommand>() { new SimpleActionCommand(trigger.DeleteTrigger) } : new List<ICommand>();
        }

        #endregion
    }
}
