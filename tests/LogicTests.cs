using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cards;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using Xunit;
using Player = UnityEngine.StandIn.Player;

namespace GameTests
{
    /// <summary>
    /// Hex-grid rules, the ability bases the shipped content uses turned into commands that change
    /// the game, and a trait's ability reverted when the trait goes.
    /// </summary>
    public class LogicTests
    {
        [Fact]
        public void HexDistanceAndNeighbours()
        {
            var c = new HexCoord(2, 3);
            List<HexCoord> around = c.Neighbors();
            Assert.Equal(6, around.Distinct().Count());
            for (int i = 0; i < 6; i++)
            {
                Assert.Equal(around[i], c.Neighbor(i));
                Assert.Equal(1, HexCoord.Distance(c, around[i]));
                Assert.Equal(c, around[i].Neighbor(i + 3));
            }
            Assert.Equal(c.Neighbor(5), c.Neighbor(-1));
            // Steps that leave the straight lines: one q and one r the same way is two steps,
            // the wrong way round (q + 1, r - 1) is one.
            Assert.Equal(2, HexCoord.Distance(c, new HexCoord(3, 4)));
            Assert.Equal(1, HexCoord.Distance(c, new HexCoord(3, 2)));
            Assert.Equal(5, HexCoord.Distance(new HexCoord(-2, 4), new HexCoord(1, -1)));
            // Odd rows sit half a cell right: (0, 1) is column 0 and its east-below neighbour
            // (0, 2) is column 1.
            Assert.Equal(0, new HexCoord(0, 1).X);
            Assert.Equal(1, new HexCoord(0, 2).X);
            Assert.Equal(-1, new HexCoord(-1, 1).X);
            // Every cell of the ring of radius 2 is at distance 2, and there are 12.
            var ring = new HashSet<HexCoord>();
            foreach (HexCoord a in c.Neighbors())
                foreach (HexCoord b in a.Neighbors())
                    if (HexCoord.Distance(c, b) == 2)
                        ring.Add(b);
            Assert.Equal(12, ring.Count);
        }

        /// <summary>
        /// A chance is in percent: a chance of n passes on the n draws below it, so a draw of n
        /// fails it. (A chance of 0, an ability's unset chance, passes without a draw.)
        /// </summary>
        [Fact]
        public void AChanceFailsOnADrawOfItsOwnValue()
        {
            DM.Randomize("chance");
            var draws = Enumerable.Range(0, 200).Select(_ => DM.RandomOut(100)).ToList();
            DM.Randomize("chance");
            foreach (var draw in draws)
                if (draw == 0) DM.RandomOut(100); else Assert.False(DM.RollChance(draw), "draw " + draw);
            DM.Randomize("");
        }

        /// <summary>
        /// A creature party goes only where every member can, its first member too (here the main
        /// creature is the second).
        /// </summary>
        [Fact]
        public void ACreaturePartysBiomesAreThoseEachMemberCanEnter()
        {
            GameBoot.NewGame();
            clBiomeType forest = new clBiomeType(), swamp = new clBiomeType();
            var main = new EncounterEntityType();
            main.Tags.Add(Dictionary.Tags_Obj.MAIN_CREATURE);
            Creature Member(EncounterEntityType entity, params clBiomeType[] biomes)
            {
                var type = new CreatureType { EncounterEntity = entity };
                foreach (clBiomeType biome in biomes)
                    type.Speed.Add(new BiomeInt { Biome = biome, Value = 1 });
                return new Creature { Type = type };
            }
            var party = new CreatureParty(new List<Creature> { Member(new EncounterEntityType(), swamp), Member(main, forest, swamp) });
            Assert.Equal(new[] { swamp }, party.Biomes);
        }

        private class ModifierHolder : IHasModifiers
        {
            public List<ModifierContainer> GetModifiers { get; } = new List<ModifierContainer>();
        }

        // A modifier of another season is passed over; the matching ones after it still count.
        [Fact]
        public void FilterModifiersSkipsOnlyAnotherSeasonsModifier()
        {
            GameBoot.NewGame();
            Season other = GameData.Seasons.First(s => s != SM.Game.CurrentSeason.Season);
            Asset mood = GameData.Stats_Obj.Mood;
            var holder = new ModifierHolder();
            holder.GetModifiers.Add(new ModifierContainer(new EncounterModifier { Condition = eModifierCondition.StartCooking, Object = mood, Season = other, Value = 1 }, null));
            holder.GetModifiers.Add(new ModifierContainer(new EncounterModifier { Condition = eModifierCondition.StartCooking, Object = mood, Value = 2 }, null));
            Assert.Equal(2, holder.FilterModifiers(eModifierCondition.StartCooking, mood).GetValueFromModifierChecks());
        }

        /// <summary>An ICanMove that stands on a tile and can step only onto one open tile.</summary>
        private class Walker : ICanMove
        {
            public HexCoord Coordinate { get; set; }
            public HexCoord Open;
            public List<clBiomeType> Biomes => null;
            public int MoveChance => 100;
            public bool CanMove() => true;
            public MoveBehaviour GetMoveBehaviour() => null;
            public bool CanMoveTo(HexCoord coord) => coord == Open;
            public void MoveTo(HexCoord target, Action OnArrive) { }
        }

        /// <summary>A wandering creature does not step straight back onto the tile it has just left.</summary>
        [Fact]
        public void WanderingCreatureDoesNotStepStraightBack()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var wander = new RandomWanderingBehaviour();
            FieldInfo allowed = typeof(RandomWanderingBehaviour).GetField("MoveAllowed", BindingFlags.NonPublic | BindingFlags.Instance);
            var home = new HexCoord(2, 3);
            var walker = new Walker { Coordinate = home, Open = home.Neighbor(0) };
            allowed.SetValue(wander, true);
            var step = Assert.IsType<MoveCommand>(wander.GetCommand(walker));
            Assert.Equal(home.Neighbor(0), step.Coord);
            // Next round it stands there, and the only open tile is the one it came from.
            walker.Coordinate = step.Coord;
            walker.Open = home;
            allowed.SetValue(wander, true);
            Assert.Null(wander.GetCommand(walker));
            ShellTests.BackToMainMenu();
        }

        private static List<Ability> ShippedAbilities()
        {
            var seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
            var found = new List<Ability>();
            var stack = new Stack<object>();
            foreach (PropertyInfo p in typeof(GameData).GetProperties(BindingFlags.Public | BindingFlags.Static))
                if (p.GetValue(null) is IList list)
                    stack.Push(list);
            while (stack.Count > 0)
            {
                object o = stack.Pop();
                if (!seen.Add(o))
                    continue;
                if (o is Ability a)
                    found.Add(a);
                if (o is IEnumerable e)
                {
                    foreach (object x in e)
                        if (x != null && !x.GetType().IsValueType && !(x is string))
                            stack.Push(x);
                    continue;
                }
                string ns = o.GetType().Namespace ?? "";
                if (!(ns.StartsWith("LogicEngine") || ns.StartsWith("Cards")))
                    continue;
                for (Type t = o.GetType(); t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                        if (!f.FieldType.IsValueType && f.GetValue(o) is object v && !(v is string))
                            stack.Push(v);
            }
            return found;
        }

        private static void Run(List<ICommand> commands)
        {
            SM.GameLogic.IsPaused = false;
            SM.GameLogic.AddCommands(commands);
            Assert.True(Player.RunUntil(() => SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 300));
        }

        private static List<Character> Party => SM.Game.PlayerParty.Members.OfType<Character>().ToList();

        private static int Tokens(ConditionTokenType type) => Party.Sum(ch => ch.TokenSystem.FindToken(type)?.Power ?? 0);

        private static int Value(Ability a)
        {
            switch (a.Object)
            {
                case StatType stat: return Party.Sum(ch => ch.GetStatValue(stat));
                case Essence essence: return SM.Game.ScoreContainer.GetEssenceScore(essence).Value;
                case DrivingForce force: return SM.Game.ScoreContainer.DrivingForceScore.First(f => f.Force == force).Value;
                case StoryMarker marker: return SM.Game.MarkerSystem.HasStoryMarker(marker) ? 1 : 0;
                case LootTable _: return SM.Game.PlayerParty.Inventory.Items.Sum(i => i.Quantity);
                case clItemType item: return SM.Game.PlayerParty.Inventory.FindItems(item)?.Sum(i => i.Quantity) ?? 0;
            }
            return 0;
        }

        /// <summary>
        /// The ability bases of the shipped content that act on the party outside a map or an
        /// encounter, with the part of the game each changes and by how much, from its power p and
        /// the party size n (null: any gain).
        /// </summary>
        private static readonly Dictionary<string, (Action<Ability> setup, Func<Ability, int> probe, Func<int, int, int?> delta)> MapFreeBases =
            new Dictionary<string, (Action<Ability>, Func<Ability, int>, Func<int, int, int?>)>
            {
                { "ChangeToken", (null, a => Tokens((ConditionTokenType)a.Object), (p, n) => p) },
                { "ChangeTokenHidden", (null, a => Tokens((ConditionTokenType)a.Object), (p, n) => p) },
                { "ChangeTokenEveryMage", (null, a => Tokens((ConditionTokenType)a.Object), (p, n) => p * n) },
                { "ChangeTokenEveryone", (null, a => Tokens((ConditionTokenType)a.Object), (p, n) => p * n) },
                { "ChangeTokenRandomMage", (null, a => Tokens((ConditionTokenType)a.Object), (p, n) => p) },
                { "ChangeTokenRandomEveryone", (null, a => Tokens((ConditionTokenType)a.Object), (p, n) => p) },
                { "HealTokens", (a => Party[0].TokenSystem.AddToken(GameData.ConditionTokens_Obj.Fatigue, 3), a => Party[0].TokenSystem.Tokens.Sum(t => t.Power), (p, n) => -p) },
                { "HealConcentration", (a => Party[0].TokenSystem.AddToken(GameData.ConditionTokens_Obj.Fatigue, 3), a => Tokens(GameData.ConditionTokens_Obj.Fatigue), (p, n) => -p) },
                { "ChangeStat", (null, Value, (p, n) => p) },
                { "ChangeStatEveryone", (null, Value, (p, n) => p * n) },
                { "ChangeEssences", (null, Value, (p, n) => p) },
                { "ChangeMagicCore", (null, a => SM.Game.ScoreContainer.MagicScore, (p, n) => p) },
                { "DrivingForceInfluence", (null, Value, (p, n) => p) },
                { "AddStoryMarker", (null, Value, (p, n) => 1) },
                { "RemoveStoryMarker", (a => SM.Game.MarkerSystem.AddStoryMarker((StoryMarker)a.Object), Value, (p, n) => -1) },
                { "GetLoot", (null, Value, (p, n) => null) },
                { "RemoveItem", (a => SM.Game.PlayerParty.Inventory.AddItem((clItemType)a.Object, 5), Value, (p, n) => -p) },
                { "ChangeSustenance", (a => SM.Game.PlayerParty.ChangeHunger(-50), a => SM.Game.PlayerParty.HungerSystem.Sustenance, (p, n) => p) },
                { "ChangeMoodExceptTarget", (null, a => Party.Sum(ch => ch.GetStatValue(GameData.Stats_Obj.Mood)), (p, n) => p * (n - 1)) },
                { "ExpelCharacter", (null, a => SM.Game.Characters.Count, (p, n) => -1) },
            };

        [Fact]
        public void EachShippedAbilityBaseChangesTheGame()
        {
            GameBoot.Ensure();
            var byBase = ShippedAbilities().Where(a => a.Type != null).GroupBy(a => a.Type.EditorObjectName).ToDictionary(g => g.Key, g => g.ToList());
            var failures = new List<string>();
            foreach (var entry in MapFreeBases)
            {
                Assert.True(byBase.ContainsKey(entry.Key), entry.Key + " is not used by the shipped content");
                List<Ability> uses = byBase[entry.Key];
                Ability shipped = uses.FirstOrDefault(a => a.Object != null) ?? uses[0];
                // HealTokens, HealConcentration and RemoveItem ship with Power 0 (all tokens / one item);
                // an amount of 2 makes their change checkable against the power.
                var ability = new Ability { Type = shipped.Type, Object = shipped.Object, Power = shipped.Power > 0 ? shipped.Power : 2 };
                Character target = GameBoot.NewGame();
                entry.Value.setup?.Invoke(ability);
                int before = entry.Value.probe(ability);
                List<ICommand> commands = AbilityLogic.GetAbilityCommands(new AbilityData { Ability = ability, Target = target, MapParty = SM.Game.PlayerParty });
                try
                {
                    Run(commands);
                }
                catch (Exception ex)
                {
                    failures.Add(entry.Key + ": " + ex.ToString().Substring(0, Math.Min(900, ex.ToString().Length)));
                    continue;
                }
                int change = entry.Value.probe(ability) - before;
                int? expected = entry.Value.delta(ability.Power, Party.Count + (entry.Key == "ExpelCharacter" ? 1 : 0));
                if (expected == null ? change <= 0 : change != expected)
                    failures.Add(entry.Key + ": [" + string.Join(",", commands.Select(c => c.GetType().Name)) + "] changed " + change + ", not " + expected);
            }
            Assert.True(failures.Count == 0, string.Join("\n", failures));
        }

        /// <summary>
        /// The Gain…Character bases name no character, so one is generated: a story's GainOorlCharacter
        /// brings one (the tutorial cage's GainTutorialCharacters is played in TutorialTests).
        /// </summary>
        [Fact]
        public void GainCharacterBasesAddGeneratedCharacters()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            int before = Party.Count;
            Run(GameData.ActionLines[3].Abilities[0].GetCommands(null));
            Assert.Equal(before + 1, Party.Count);
            ShellTests.BackToMainMenu();
        }

        // A recipe of two of one item is not made from a single one.
        [Fact]
        public void ConcoctingTwoOfAnItemNeedsTwo()
        {
            GameBoot.NewGame();
            Recipe recipe = ItemLogic.GetRecipes().SelectMany(t => t.Recipes).First(r => r.Items.Count == 2 && r.Items[0] == r.Items[1]);
            Inventory inventory = SM.Game.PlayerParty.Inventory;
            inventory.RemoveItem(inventory.FindItem(recipe.Items[0]), 0);
            inventory.AddItem(recipe.Items[0], 1);
            clItem one = inventory.FindItem(recipe.Items[0]);
            Assert.Empty(ItemLogic.ConcoctItem(one, one));
            Assert.Equal(1, one.Quantity);
        }

        /// <summary>A quest reports each change of its goal's state once, also after it subscribes.</summary>
        [Fact]
        public void QuestReportsEachGoalChangeOnce()
        {
            GameBoot.Ensure();
            var stage = new QuestStage();
            stage.Goals.Add(new GoalType { Type = eGoalType.ConsumeItem });
            var quest = new QuestGoal(stage);
            quest.Subscribe();
            int heard = 0;
            var token = MessageHub.Subscribe<QuestStateMessage>(m => { if (m.Sender == quest) heard++; });
            quest.Goals[0].State = eGoalState.InProgress;
            MessageHub.Unsubscribe<QuestStateMessage>(token);
            quest.Unsubscribe();
            Assert.Equal(1, heard);
        }

        [Fact]
        public void RemovingATraitRevertsItsAbility()
        {
            Character character = GameBoot.NewGame();
            StatType stat = GameData.Stats_Obj.Mood;
            ConditionTokenType token = GameData.ConditionTokens_Obj.Fatigue;
            var trait = new Trait();
            trait.Abilities.Add(new Ability { Type = GameData.AbilityBases_Obj.ChangeStat, Object = stat, Power = 2 });
            trait.Abilities.Add(new Ability { Type = GameData.AbilityBases_Obj.ChangeTokenHidden, Object = token, Power = 3 });
            int mood = character.GetStatValue(stat);
            int fatigue = character.TokenSystem.FindToken(token)?.Power ?? 0;

            character.TraitSystem.AddTrait(trait, -1);
            Run(new List<ICommand>());
            Assert.Equal(mood + 2, character.GetStatValue(stat));
            Assert.Equal(fatigue + 3, character.TokenSystem.FindToken(token)?.Power ?? 0);

            character.TraitSystem.RemoveTrait(trait);
            Run(new List<ICommand>());
            Assert.DoesNotContain(trait, character.TraitSystem.Traits);
            Assert.Equal(mood, character.GetStatValue(stat));
            Assert.Equal(fatigue, character.TokenSystem.FindToken(token)?.Power ?? 0);
        }
    }
}
