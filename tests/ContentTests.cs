using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Cards;
using LogicEngine;
using VALSAFEN;
using Xunit;
using Player = UnityEngine.StandIn.Player;
using static GameTests.GameBoot;

namespace GameTests
{
    public class ContentTests
    {
        [Fact]
        public void TheShippedStaticSetLoadsOnceWithoutAnError()
        {
            GameBoot.Ensure();
            var empty = typeof(GameData).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => typeof(IList).IsAssignableFrom(p.PropertyType))
                .Where(p => !(p.GetValue(null) is IList list) || list.Count == 0)
                .Select(p => p.Name).ToList();
            Assert.Empty(empty.Except(new[] { "EncounterRolls", "RandomEE" }));

            // InitValues named the objects by index; AfterInitValues put each food in its group, once.
            Assert.False(string.IsNullOrEmpty(GameData.Seasons_Obj.MaidenMoon.EditorObjectName));
            Assert.All(GameData.Food, f => Assert.Single(f.Groups, GameData.ItemGroups_Obj.Food));
            // A creature's reaction to a token it is immune to could never fire.
            Assert.All(GameData.EncounterEntities, e => Assert.DoesNotContain(e.Effects, effect => e.Immune.Contains(effect.Token)));
            Assert.Empty(GameBoot.BootErrors);
        }

        /// <summary>
        /// Each place the four chapter maps and the map modifiers set, and the one each leaves when spent, has an English
        /// description (its exploration form's) and, when it is offered (an encounter or a usable interest point), an
        /// engage message (its offer's).
        /// </summary>
        [Fact]
        public void EveryPlaceOfTheChapterMapsHasItsTexts()
        {
            GameBoot.Ensure();
            var places = new[] { "EditorMaps", "MapModifiers" }
                .SelectMany(folder => Directory.GetFiles(Path.Combine(UnityEngine.Application.streamingAssetsPath, "../Addressables", folder)))
                .SelectMany(file => Regex.Matches(File.ReadAllText(file), "\"(?:ID|LocationID)\":(\\d+)"))
                .Select(match => ClassCreator.StaticObjects.GetValueOrDefault(long.Parse(match.Groups[1].Value)) as clLocationType)
                .SelectMany(type => new[] { type, type?.DestroyedLocation }).Where(type => type?.Name_TagID > 0).Distinct().ToList();
            Assert.Contains(GameData.InterestPointTypes_Obj.ExitCairn, places);
            Assert.All(places, type => Assert.False(string.IsNullOrEmpty(TagValues.GetValue(type.Description_TagID)), type.EditorObjectName));
            Assert.All(places.Where(type => type.EncounterEntity != null || type is InterestPointType { Abilities.Count: > 0 }),
                type => Assert.False(string.IsNullOrEmpty(TagValues.GetValue(type.EngageMessage_TagID)), type.EditorObjectName));
        }

        /// <summary>
        /// Hivemind's Fight substory starts a battle with the Spreaders; a mage whose Fear reaches their Courage
        /// (AddFear) loses that Fear, takes the Fear token's mood (its Params[1]) and retreats, and the battle goes on.
        /// </summary>
        [Fact]
        public void AMagesFearReachingTheirCourageInHivemindsFightRetreatsThem()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            PlayStory(GameData.Stories_Obj.Hivemind_Story, GameData.Stories_Obj.HivemindFight_Substory);
            Assert.True(Player.RunUntil(BattleIdle, 1200), SM.GameLogic.CurrentState + "");
            var mage = CardBattleState.instance.PlayerMages.First();
            int mood = mage.Character.GetStatValue(GameData.Stats_Obj.Mood);
            SM.GameLogic.AddCommand(new AddTokenCommand(mage, GameData.ConditionTokens_Obj.Fear, mage.Character.GetStatValue(GameData.Stats_Obj.Courage), null));
            Assert.True(Player.RunUntil(BattleIdle, 1200), GameLogic.CurrentCommand + "");
            Assert.NotEqual(true, GM.UIManager.GetForm<UIBugReportForm>()?.Visible);
            Assert.Equal(mood + GameData.ConditionTokens_Obj.Fear.Params[1], mage.Character.GetStatValue(GameData.Stats_Obj.Mood));
            Assert.DoesNotContain(mage, CardBattleState.instance.PlayerMages);
            ShellTests.BackToMainMenu();
        }

        /// <summary>
        /// Hivemind's "Kill wildlings." choice places the wildlings' spot on the map (its map modifier) and gives
        /// KillWildlings, not done on arrival; the party walks onto the spot, and the quest completes only once the
        /// last wildling guarding it is killed (the won battle completes the spot, its LocationGoal).
        /// </summary>
        [Fact]
        public void KillWildlingsCompletesOnlyOnceTheWildlingsAreKilled()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            PlayStory(GameData.Stories_Obj.Hivemind_Story, GameData.ActionLines_Obj.Hivemind_KillWildlings);
            Assert.True(Player.RunUntil(Idle, 600));
            var quest = SM.Game.Quests.Single(q => q.Stage == GameData.QuestStages_Obj.KillWildlings);
            Assert.False(quest.CheckCanComplete());
            Assert.NotEqual(true, GM.UIManager.GetForm<UIQuestCanCompleteNotification>()?.Visible);

            var party = SM.Game.PlayerParty;
            var spot = SM.Game.Map.Locations.Single(l => l.Type == GameData.LocationTypes_Obj.Wildlings_EncounterSpot);
            // One click moves the party one hex; the last step onto the guarded spot starts the battle.
            for (int step = 0; step < 4 && party.Coord != spot.Coord; step++)
            {
                GM.EventManager.OnMapCoordLeftClick(party.Coord);
                GM.EventManager.OnMapCoordLeftClick(spot.Coord);
                Assert.True(Player.RunUntil(() => Idle() || BattleIdle(), 1200));
            }
            Assert.True(Player.RunUntil(BattleIdle, 1200), SM.GameLogic.CurrentState + "");
            var battle = CardBattleState.instance;
            Assert.NotEmpty(battle.Enemies);
            while (battle.Enemies.Count > 0)
            {
                Assert.False(quest.CheckCanComplete());
                SM.GameLogic.AddCommand(new EncounterDeathCommand(battle.Enemies[0], GameData.DeathTypes_Obj.Destroyed, null));
                Assert.True(Player.RunUntil(() => BattleIdle() || battle.CurrentPhase is WinPhase, 1200));
            }
            Assert.True(Player.RunUntil(() => SM.Game.CompletedQuests.Contains(quest), 600));
            ShellTests.BackToMainMenu();
        }

        /// <summary>
        /// The GiveCursedQuest timer's commands, as its last day queues them, give CurseSide and then open the dead zone,
        /// which places the weeper: the goal finds the weeper placed after the quest, which completes with its place.
        /// </summary>
        [Fact]
        public void CurseSideCountsTheWeeperPlacedAfterItIsGiven()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            SM.GameLogic.AddCommands(GameData.TimerMarkers_Obj.GiveCursedQuest.GetCommands());
            Assert.True(Player.RunUntil(Idle, 600), SM.GameLogic.CurrentState + "");
            var quest = SM.Game.Quests.Single(q => q.Stage == GameData.QuestStages_Obj.CurseSide);
            Assert.False(quest.CheckCanComplete());
            var weeper = SM.Game.Map.Locations.Single(l => l.Type == GameData.LocationTypes_Obj.Weeper);
            SM.GameLogic.AddCommands(new Ability { Type = GameData.AbilityBases_Obj.DestroyLocation }.GetCommands(weeper));
            Assert.True(Player.RunUntil(() => SM.Game.CompletedQuests.Contains(quest), 600));
            ShellTests.BackToMainMenu();
        }
    }
}
