using System;
using System.Collections.Generic;
using System.Linq;
using Cards;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using Xunit;
using Player = UnityEngine.StandIn.Player;

namespace GameTests
{
    /// <summary>
    /// The card battle (jobs E1-E15): each test starts an encounter on the first chapter's map the
    /// way the map's handlers do, then makes the calls the battle screen's handlers make.
    /// </summary>
    public class BattleTests : IDisposable
    {
        private static readonly List<string> Errors = new List<string>();

        static BattleTests()
        {
            UnityEngine.Application.logMessageReceived += (text, trace, type) =>
            {
                if (type == UnityEngine.LogType.Error || type == UnityEngine.LogType.Exception)
                    Errors.Add(text + " @ " + string.Join(" / ", (trace ?? "").Split('\n').Take(4)));
            };
        }

        /// <summary>Back to the main menu with an idle queue, as the boot leaves the world.</summary>
        public void Dispose()
        {
            if (GM.GameManager.IsGameLoaded)
            {
                GM.GameManager.ShowMainMenu();
                Player.Frame();
            }
            SM.GameLogic?.Clear();
            if (SM.GameLogic != null)
                SM.GameLogic.IsPaused = false;
        }

        private static string Why() => GameLogic.CurrentCommand + " " + SM.GameLogic?.CurrentState + " phase=" + CardBattleState.instance?.CurrentPhase
            + " enemies=" + string.Join(",", CardBattleState.instance?.Enemies.OfType<EncounterEntity>().Select(e => e.Type.Attacks.Count + "/" + string.Join(":", e.Type.Attacks.Select(a => a.Chance + "-" + a.Spell?.SpellTarget))) ?? new string[0])
            + " | " + string.Join("\n", Errors.Distinct().Take(6));

        private static CardBattleState Battle => CardBattleState.instance;

        /// <summary>
        /// A new game on the map, then the encounter with the first roaming creature party, as
        /// MoveToState.OnArrive (MapLogic.GetEncounter) or UIMapHexInfoForm's Engage button queue it,
        /// run until the player's phase waits for input.
        /// </summary>
        private static CardBattleState StartBattle()
        {
            GameBoot.Ensure();
            Errors.Clear();
            ShellTests.StartNewGame();
            // Two creatures placed beside the party, as a spawn rule places a roaming party;
            // the encounter data is what MoveToState.OnArrive takes from MapLogic.GetEncounter.
            var party = SM.Game.PlayerParty as MovingParty;
            var coord = party.Coord.Neighbors().First(c => MapUtils.CoordData(c) != null && MapUtils.CoordData(c).Party == null
                && MapUtils.CoordData(c).Location == null && MapUtils.CoordData(c).CreatureSpace >= 2);
            // A creature type with an attack that EncounterEntity.ChooseAttack can roll.
            var creatureType = GameData.Creatures.First(c => c.EncounterEntity != null && c.EncounterEntity.Attacks.Any(a => a.Chance > 0));
            var creatures = MapLogic.CreateCreatureParty(creatureType, coord, 2);
            Assert.NotNull(creatures);
            var data = MapLogic.GetEncounter(party, coord);
            data.HaveInitiative = true;
            Assert.Same(creatures, data.CreatureParty);
            var state = new CardBattleState(data);
            SM.GameLogic.SetNextState(state);
            WaitForPlayer();
            Assert.Same(state, SM.GameLogic.CurrentState);
            return state;
        }

        /// <summary>Runs frames until the player's phase holds and the queue is idle.</summary>
        private static void WaitForPlayer(int frames = 1200)
        {
            Assert.True(Player.RunUntil(() => Battle?.CurrentPhase is PlayerPhase && SM.GameLogic.CanAddUserCommand() && !SM.GameLogic.IsRunning, frames), Why());
        }

        [Fact]
        public void E1_StartAnEncounter()
        {
            var battle = StartBattle();
            Assert.NotEmpty(battle.PlayerMages);
            Assert.NotEmpty(battle.Enemies);
            Assert.Equal(1, battle.CurrentRound.Value);
            Assert.Same(battle, BattleController.CardBattleState);
        }

        /// <summary>A private handler of the battle screen, called as its button or key does.</summary>
        private static void Handler(string name, params object[] args)
        {
            var method = typeof(BattleController).GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length
                    && m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(x => x));
            method.Invoke(BattleController.instance, args);
        }

        /// <summary>Runs frames until the queue is idle again.</summary>
        private static void Settle(int frames = 1200)
        {
            Assert.True(Player.RunUntil(() => SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, frames), Why());
        }

        private static Mage FirstMage => Battle.PlayerMages.First(m => !m.IsDead.Value);

        /// <summary>
        /// The spellbook's pick (ShowSpellbook's callback OnSpellSelected) of the first known spell
        /// that a card in a mage's hand fits, over the mages in turn.
        /// </summary>
        private static (Mage mage, SpellType spell, PlayableCard card) PickSpellForHand()
        {
            // When no hand fits, a mage draws a new hand (DrawNewHandClick), each mage once.
            for (int redraw = 0; redraw <= Battle.PlayerMages.Count; redraw++)
            {
                var found = FitSpellToHand();
                if (found.spell != null)
                    return found;
                if (redraw < Battle.PlayerMages.Count && Battle.PlayerMages[redraw].CanPrepareAttack())
                {
                    Handler("DrawNewHandClick", Battle.PlayerMages[redraw]);
                    Settle();
                }
            }
            Assert.Fail("no known spell fits a card in hand: " + string.Join(" | ", Battle.PlayerMages.Select(m =>
                string.Join(",", m.Character.SpellSystem.KnownSpells) + " / " + string.Join(",", m.Hand.Select(c => c.CardType)))));
            return (null, null, null);
        }

        private static (Mage mage, SpellType spell, PlayableCard card) FitSpellToHand()
        {
            foreach (var mage in Battle.PlayerMages.Where(m => !m.IsDead.Value))
                foreach (var spell in mage.Character.SpellSystem.KnownSpells)
                {
                    var scheme = new SpellScheme(mage, spell);
                    var card = mage.Hand.FirstOrDefault(c => scheme.CanAddCard(c.CardType));
                    // The hand must also hold the spell's whole cost, so that E4 can complete the scheme.
                    if (card != null && spell.ElementCosts.All(cost => mage.Hand.Sum(c => c.CardType.ElementCosts.Where(e => e.Element == cost.Element).Sum(e => e.Cost)) >= cost.Cost))
                    {
                        Handler("OnSpellSelected", mage, new List<SpellType> { spell });
                        Settle();
                        return (mage, spell, card);
                    }
                }
            return (null, null, null);
        }

        [Fact]
        public void E3_PlayACardOntoASpellScheme()
        {
            StartBattle();
            var (mage, spell, card) = PickSpellForHand();
            Assert.NotNull(spell);
            Assert.Same(spell, mage.SpellScheme.Value.SpellType);

            Handler("PlayCard", new PlayCardData { Card = card, Owner = mage, Target = mage.SpellScheme.Value });
            Settle();
            Assert.Contains(card, mage.SpellScheme.Value.Cards);
            Assert.DoesNotContain(card, mage.Hand);
        }

        [Fact]
        public void E4_CastASpellAtAnEnemy()
        {
            StartBattle();
            var (mage, spell, _) = PickSpellForHand();
            Assert.NotNull(spell);
            // Cards go on until the scheme is complete; each counted play after the first costs fatigue.
            for (int i = 0; i < 6 && !mage.SpellScheme.Value.IsComplete.Value; i++)
            {
                var card = mage.Hand.FirstOrDefault(c => mage.SpellScheme.Value.CanAddCard(c.CardType));
                if (card == null || !mage.CanPrepareAttack())
                    break;
                Handler("PlayCard", new PlayCardData { Card = card, Owner = mage, Target = mage.SpellScheme.Value });
                Settle();
            }
            Assert.True(mage.SpellScheme.Value.IsComplete.Value, "scheme " + spell + " not complete");

            // OnEnemyClick with the complete scheme selected.
            var target = mage.SpellScheme.Value.SpellType.TargetSide == eTargetSide.Friend ? (BaseEntity)mage : Battle.Enemies.First();
            var before = Snapshot();
            var data = new PlaySpellData { Owner = mage, Target = target, Spell = mage.SpellScheme.Value.SpellType };
            TargetManager.GetTargets(data);
            Handler("PlaySpell", data);
            Assert.True(Player.RunUntil(() => SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning && Snapshot() != before, 1200), Why());
            Assert.NotEqual(before, Snapshot());
            Assert.Null(mage.SpellScheme.Value);
        }

        /// <summary>Every entity's tokens, for seeing that a spell changed them.</summary>
        private static string Snapshot() => string.Join(";", Battle.Enemies.Concat(Battle.Friends).Concat(Battle.DeadEnemies)
            .Select(e => e + ":" + string.Join(",", e.GetTokenSystem.Tokens.Select(t => t.Type + "=" + t.Power))));

        [Fact]
        public void E5_PickThenDiscardASpell()
        {
            StartBattle();
            var (mage, spell, card) = PickSpellForHand();
            Assert.NotNull(spell);
            Handler("PlayCard", new PlayCardData { Card = card, Owner = mage, Target = mage.SpellScheme.Value });
            Settle();

            Handler("DiscardSpell", mage);
            Settle();
            Assert.Null(mage.SpellScheme.Value);
            Assert.Contains(card, mage.Discard);
        }

        [Fact]
        public void E6_DrawANewHand()
        {
            StartBattle();
            var mage = FirstMage;
            var hand = mage.Hand.ToList();
            Assert.NotEmpty(hand);
            Handler("DrawNewHandClick", mage);
            Settle();
            Assert.NotEmpty(mage.Hand);
            Assert.All(hand, c => Assert.Contains(c, mage.Discard));
        }

        [Fact]
        public void E12_E13_EndTheRoundAndTheEnemiesTurn()
        {
            StartBattle();
            var round = Battle.CurrentRound.Value;
            var phases = new List<string>();
            Action<BattlePhase> record = phase => phases.Add(phase.ToString());
            CardBattleState.OnPhaseExecute += record;
            try
            {
                BattleController.instance.EndRound();
                Assert.True(Player.RunUntil(() => Battle.CurrentPhase is PlayerPhase && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning
                    || Battle.CurrentPhase is WinPhase || Battle.CurrentPhase is LosePhase, 3000), Why() + " phases=" + string.Join(",", phases));
            }
            finally
            {
                CardBattleState.OnPhaseExecute -= record;
            }
            Assert.Contains("EnemyPhase", phases);
            Assert.Contains("RoundEndPhase", phases);
            if (Battle.CurrentPhase is PlayerPhase)
                Assert.Equal(round + 1, Battle.CurrentRound.Value);
        }

        /// <summary>The OK button of a confirmation dialog (UIModalDialogForm.OnOkClick).</summary>
        private static void PressOk<T>() where T : UIModalDialogForm
        {
            var form = GM.UIManager.GetForm<T>();
            Assert.NotNull(form);
            typeof(UIModalDialogForm).GetMethod("OnOkClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(form, null);
        }

        [Fact]
        public void E7_UseACurativeItemInBattle()
        {
            StartBattle();
            var mage = FirstMage;
            var type = GameData.Items.FirstOrDefault(t => t.Groups.Contains(GameData.ItemGroups_Obj.Curative) && mage.CanConsumeItem(t));
            Assert.NotNull(type);
            Battle.MageParty.Inventory.AddItem(type, 1);
            int count() => Battle.MageParty.Inventory.Items.Where(i => i.ItemType == type).Sum(i => i.Quantity);
            var before = count();
            Handler("UseItemMage", mage);
            var select = GM.UIManager.GetForm<UIPersonalInventoryItemSelectForm>();
            Assert.NotNull(select);
            select.OnInventoryItemSelect(new List<clItem> { Battle.MageParty.Inventory.Items.First(i => i.ItemType == type) });
            PressOk<UIConsumptionConfirmationForm>();
            Settle();
            Assert.Equal(1, mage.ItemsConsumed.Value);
            if (type.RemovedAfterConsume)
                Assert.Equal(before - 1, count());
        }

        [Fact]
        public void E8_UseAlchemyInBattle()
        {
            StartBattle();
            Assert.True(Battle.CanUseAlchemy.Value);
            var type = GameData.Items.First(t => !t.UseAbilities.IsNullOrEmpty());
            Battle.MageParty.Inventory.AddItem(type, 1);
            var item = Battle.MageParty.Inventory.Items.First(i => i.ItemType == type);
            Handler("OnAlchemyClick");
            var select = GM.UIManager.GetForm<UIInventoryItemSelectForm>();
            Assert.NotNull(select);
            select.OnInventoryItemSelect(new List<clItem> { item });
            PressOk<UIConsumptionConfirmationForm>();
            Settle();
            Assert.False(Battle.CanUseAlchemy.Value);
            Assert.True(type.UseImmediately || Battle.ItemsToUse.Contains(item));
        }

        [Fact]
        public void E9_UseTheSpecialPower()
        {
            StartBattle();
            var mage = FirstMage;
            var inspiration = mage.Character.Inspiration;
            inspiration.ChangePoints(inspiration.Trait.PowerCost);
            Assert.True(mage.CanActivateInspiration());
            Handler("UseSpecialPowerMage", mage);
            PressOk<UIInspirationConfirmationForm>();
            // A power can end the battle (the end form then holds the queue).
            Assert.True(Player.RunUntil(() => SM.GameLogic.IsPaused || SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 1200), Why());
            Assert.Equal(0, inspiration.CurrentPoints);
            Assert.Contains(SM.GameLogic.History, c => c is ActivateInspirationCommand);
        }

        [Fact]
        public void E10_RetreatOneMage()
        {
            StartBattle();
            Assert.True(Battle.CanRetreat.Value);
            var mage = FirstMage;
            var count = Battle.PlayerMages.Count;
            Handler("RetreatMage", mage);
            PressOk<UIModalDialogForm>();
            // The commands are queued half a second after OK.
            Assert.True(Player.RunUntil(() => !Battle.PlayerMages.Contains(mage) && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 1200), Why());
            Assert.False(mage.IsInEncounter.Value);
        }

        [Fact]
        public void E2_DraftAReplacementMage()
        {
            StartBattle();
            // The new game's three characters are all fielded; a fourth joins, as the cheat
            // AddCharacter queues it.
            var join = new AddNewCharacterCommand(CharacterGenerator.GenerateCharacter(), SM.Game.PlayerParty);
            SM.GameLogic.AddCommand(join);
            Settle();
            var spare = join.Character;
            Assert.Contains(spare, Battle.MageParty.Members);
            // A mage retreats (E10); OnRetreatMage then shows its freed slot.
            var gone = FirstMage;
            Handler("RetreatMage", gone);
            PressOk<UIModalDialogForm>();
            Assert.True(Player.RunUntil(() => !Battle.PlayerMages.Contains(gone) && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 1200), Why());
            var slot = BattleController.instance.MageSlots.Single(s => s.Visible);
            // The slot's draft button, the form's character click, then its Confirm.
            slot.DraftButton.Click();
            var form = GM.UIManager.GetForm<UICharacterDraftForm>();
            form.CharactersGroup.OnClickItem(spare);
            form.ConfirmDraft();
            Settle();
            Assert.Contains(Battle.PlayerMages, m => m.Character == spare && !m.IsDead.Value);
        }

        /// <summary>
        /// Nothing queues RetreatPhase: with every mage gone CheckBattleStateCommand sets LosePhase,
        /// and UIEncounterEndForm shows its Retreat banner for it.
        /// </summary>
        [Fact]
        public void E11_E14_RetreatTheTeamThenTheResults()
        {
            StartBattle();
            var party = Battle.MageParty;
            BattleController.instance.Retreat();
            PressOk<UIRetreatConfirmationForm>();
            Assert.True(Player.RunUntil(() => Battle.CurrentPhase is LosePhase && GM.UIManager.GetForm<UIEncounterEndForm>()?.Visible == true, 1200), Why());
            Assert.Empty(Battle.Friends);
            Assert.True(SM.GameLogic.IsPaused);
            Assert.True(party.MovePointsLeft >= CONST.RETREAT_MOVE_POINTS);

            // The end form's Confirm opens the results; their Confirm resumes the queue.
            var end = GM.UIManager.GetForm<UIEncounterEndForm>();
            end.ConfirmButton.Click();
            var results = GM.UIManager.GetForm<UIEncounterResultsForm>();
            Assert.True(results.Visible);
            results.ConfirmButton.Click();
            Assert.False(SM.GameLogic.IsPaused);
            Assert.True(Player.RunUntil(() => !(SM.GameLogic.CurrentState is CardBattleState) && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 1200), Why());
            Assert.True(GM.IsMapActive(), Why());
        }

        [Fact]
        public void E15_TheBattleLog()
        {
            StartBattle();
            // The log button (OnLogClick) shows the battle's token commands from the history,
            // through the AllowedCommands set of the form's prefab.
            var (mage, spell, card) = PickSpellForHand();
            Handler("PlayCard", new PlayCardData { Card = card, Owner = mage, Target = mage.SpellScheme.Value });
            Settle();
            Handler("OnLogClick");
            var log = GM.UIManager.GetForm<UIEncounterLogForm>();
            Assert.True(log.Visible);
            var expected = SM.GameLogic.History.Where(c => c is AddTokenCommand || c is NextPhaseCommand n && n.Phase is PlayerPhase).ToList();
            Assert.NotEmpty(expected);
            Assert.All(expected, c => Assert.Contains(log.LogEntryGroup.DataList, e => e.Command == c));
            Assert.DoesNotContain(log.LogEntryGroup.DataList, e => e.Command is SpawnEnemyCommand);
            Assert.Contains(SM.GameLogic.History, c => c is SpawnEnemyCommand);
            GM.GameLogManager.SaveToFile();
            Assert.Contains("=== ROUND 1 ===", System.IO.File.ReadAllText(GM.GameLogManager.GameLogFilePath));
            var visible = typeof(BattleController).GetField("DeckInfoVisible", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            BattleController.instance.DeckInfoToggle();
            Assert.True((bool)visible.GetValue(BattleController.instance));
            BattleController.instance.DeckInfoToggle();
            Assert.False((bool)visible.GetValue(BattleController.instance));
        }

        /// <summary>
        /// E14: every enemy dies by the command a kill ability makes (AbilityLogic.KillEntity);
        /// CheckBattleStateCommand sets WinPhase, the party gets the battle's pooled loot
        /// (PartyGetsBonusLoot), the loot form lists it, and the results resume the queue.
        /// </summary>
        [Fact]
        public void E14_WinWithTheLoot()
        {
            StartBattle();
            var party = Battle.MageParty;
            var type = GameData.Items.First(t => t.Groups.Contains(GameData.ItemGroups_Obj.Curative));
            int count() => party.Inventory.Items.Where(i => i.ItemType == type).Sum(i => i.Quantity);
            var before = count();
            Battle.Inventory.AddItem(type, 2);
            Handler("OnLootClick");
            var loot = GM.UIManager.GetForm<UILootForm>();
            Assert.True(loot.Visible);
            Assert.Contains(loot.ItemsGroup.DataList, i => i.ItemType == type);
            loot.Hide();

            foreach (var enemy in Battle.Enemies.ToList())
                SM.GameLogic.AddCommand(new EncounterDeathCommand(enemy, GameData.DeathTypes_Obj.Destroyed, null));
            Assert.True(Player.RunUntil(() => Battle.CurrentPhase is WinPhase && GM.UIManager.GetForm<UIEncounterEndForm>()?.Visible == true, 1200), Why());
            Assert.Empty(Battle.Enemies);
            Assert.True(SM.GameLogic.IsPaused);

            GM.UIManager.GetForm<UIEncounterEndForm>().ConfirmButton.Click();
            var results = GM.UIManager.GetForm<UIEncounterResultsForm>();
            Assert.True(results.Visible);
            results.ConfirmButton.Click();
            Assert.True(Player.RunUntil(() => !(SM.GameLogic.CurrentState is CardBattleState) && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 1200), Why());
            Assert.Equal(before + 2, count());
            Assert.True(GM.IsMapActive(), Why());
        }
    }
}
