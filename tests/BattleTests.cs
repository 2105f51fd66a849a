using System;
using System.Collections.Generic;
using System.Linq;
using Cards;
using LogicEngine;
using UnityEngine.EventSystems;
using VALSAFEN;
using VALSAFEN.UI;
using Xunit;
using Player = UnityEngine.StandIn.Player;
using static GameTests.GameBoot;

namespace GameTests
{
    /// <summary>
    /// The card battle: each test starts a new game, puts a creature party beside the
    /// player's and moves the party onto it, then plays the battle through the battle screen the
    /// start program's scene fill holds: its buttons, the mage, card, spell scheme and enemy views,
    /// and the forms they open.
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
            + " effects=" + string.Join(",", CardBattleState.instance?.Effects.Select(e => e.ToString()) ?? new string[0])
            + " | " + string.Join("\n", Errors.Distinct().Take(6));

        private static CardBattleState Battle => CardBattleState.instance;

        private static BattleController Screen => BattleController.instance;

        /// <summary>
        /// A new game on the map, a creature party placed beside the player's (as a spawn rule
        /// places a roaming party), and the party moved onto it by two clicks on the map, run until
        /// the player's phase waits for input. By default two creatures of the first type with an
        /// attack that EncounterEntity.ChooseAttack can roll. onMap runs on the map before the move.
        /// </summary>
        private static CardBattleState StartBattle(CreatureType creatureType = null, int count = 2, Action onMap = null)
        {
            GameBoot.Ensure();
            Errors.Clear();
            ShellTests.StartNewGame();
            onMap?.Invoke();
            var party = SM.Game.PlayerParty as MovingParty;
            var coord = party.Coord.Neighbors().First(c => MapUtils.CoordData(c) != null && MapUtils.CoordData(c).Party == null
                && MapUtils.CoordData(c).Location == null && MapUtils.CoordData(c).CreatureSpace >= count);
            creatureType ??= GameData.Creatures.First(c => c.EncounterEntity != null && c.EncounterEntity.Attacks.Any(a => a.Chance > 0));
            Assert.NotNull(MapLogic.CreateCreatureParty(creatureType, coord, count));
            GM.EventManager.OnMapCoordLeftClick(party.Coord);
            GM.EventManager.OnMapCoordLeftClick(coord);
            WaitForPlayer();
            Assert.Same(party, Battle.MageParty);
            return Battle;
        }

        /// <summary>Runs frames until the player's phase holds and the queue is idle.</summary>
        private static void WaitForPlayer(int frames = 1200)
        {
            Assert.True(Player.RunUntil(BattleIdle, frames), Why());
        }

        /// <summary>Runs frames until the queue is idle again.</summary>
        private static void Settle(int frames = 1200)
        {
            Assert.True(Player.RunUntil(() => SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, frames), Why());
        }

        /// <summary>The OK button of a confirmation dialog.</summary>
        private static void PressOk<T>() where T : UIModalDialogForm
        {
            var form = GM.UIManager.GetForm<T>();
            Assert.NotNull(form);
            Click(form.ButtonOk);
        }

        private static Mage FirstMage => Battle.PlayerMages.First(m => !m.IsDead.Value);

        private static UIMageView ViewOf(Mage mage) => Screen.Mages.Single(v => v.Data == mage);

        private static UIPlayableCardView CardView(Mage mage, PlayableCard card) => ViewOf(mage).Cards.Single(v => v.Data == card);

        /// <summary>
        /// The first known spell that a card in a mage's hand fits and the hand can pay for, over
        /// the mages in turn, picked in the spellbook its button opens; when no hand fits, the mages
        /// draw new hands, each once.
        /// </summary>
        private static (Mage mage, SpellType spell, PlayableCard card) PickSpellForHand()
        {
            for (int redraw = 0; redraw <= Battle.PlayerMages.Count; redraw++)
            {
                foreach (var mage in Battle.PlayerMages.Where(m => !m.IsDead.Value))
                    foreach (var spell in mage.Character.SpellSystem.KnownSpells)
                    {
                        var scheme = new SpellScheme(mage, spell);
                        var card = mage.Hand.FirstOrDefault(c => scheme.CanAddCard(c.CardType));
                        if (card == null || !spell.ElementCosts.All(cost => mage.Hand.Sum(c => c.CardType.ElementCosts.Where(e => e.Element == cost.Element).Sum(e => e.Cost)) >= cost.Cost))
                            continue;
                        Click(ViewOf(mage).Spellbook_Button);
                        var book = GM.UIManager.GetForm<UISpellbookEncounterForm>();
                        Assert.NotNull(book);
                        Click(book.SpellTypeGroup_Known.ViewsList.Single(v => v.Data == spell));
                        Settle();
                        Assert.Same(spell, mage.SpellScheme.Value?.SpellType);
                        return (mage, spell, card);
                    }
                if (redraw < Battle.PlayerMages.Count && Battle.PlayerMages[redraw].CanPrepareAttack())
                {
                    Click(ViewOf(Battle.PlayerMages[redraw]).DrawNewHand_Button);
                    Settle();
                }
            }
            Assert.Fail("no known spell fits a card in hand: " + string.Join(" | ", Battle.PlayerMages.Select(m =>
                string.Join(",", m.Character.SpellSystem.KnownSpells) + " / " + string.Join(",", m.Hand.Select(c => c.CardType)))));
            return (null, null, null);
        }

        /// <summary>A card of the hand clicked, then the mage's spell scheme.</summary>
        private static void PlayByClick(Mage mage, PlayableCard card)
        {
            Click(CardView(mage, card));
            Click(ViewOf(mage).SpellSchemeView);
            Settle();
        }

        /// <summary>A card of the hand dragged and dropped on the mage's spell scheme.</summary>
        private static void PlayByDrag(Mage mage, PlayableCard card)
        {
            var cardView = CardView(mage, card);
            var drag = new PointerEventData(EventSystem.current) { pointerDrag = cardView.gameObject, button = PointerEventData.InputButton.Left };
            var draggable = cardView.GetComponent<UIDraggable>();
            draggable.OnBeginDrag(drag);
            draggable.OnDrag(drag);
            ViewOf(mage).SpellSchemeView.GetComponent<UIDropContainer>().OnDrop(drag);
            draggable.OnEndDrag(drag);
            Settle();
        }

        [Fact]
        public void StartAnEncounter()
        {
            var battle = StartBattle();
            Assert.NotEmpty(battle.PlayerMages);
            Assert.NotEmpty(battle.Enemies);
            Assert.Equal(1, battle.CurrentRound.Value);
            Assert.Same(battle, BattleController.CardBattleState);
            Assert.All(battle.PlayerMages, mage => Assert.True(ViewOf(mage).Visible));
            Assert.All(battle.PlayerMages, mage => Assert.Equal(mage.Character.Name, ViewOf(mage).CharacterView.Name.TextMeshProUGUI.text));
            var enemy = Screen.Enemies.First(v => v.Data is Enemy);
            Assert.Equal(TagValues.GetValue(((Enemy)enemy.Data).Creature.Type.Name_TagID), enemy.Name.TextMeshProUGUI.text);
        }

        /// <summary>
        /// The clicked card shows on each slot of the schemes whether it fits (ShowAvailableCardSlots);
        /// the scheme's click plays it into its slot.
        /// </summary>
        [Fact]
        public void PlayACardOntoASpellScheme()
        {
            StartBattle();
            var (mage, spell, card) = PickSpellForHand();
            var slots = ViewOf(mage).SpellSchemeView.SpellType.CardSlotGroup.ViewsList.Cast<UICardSlotView>().ToList();
            Assert.NotEmpty(slots);

            Click(CardView(mage, card));
            Assert.Contains(slots, slot => slot.CanAddElementIndicator.Visible);
            Assert.All(slots, slot => Assert.NotEqual(slot.CanAddElementIndicator.Visible, slot.CanNotAddElementIndicator.Visible));
            Click(ViewOf(mage).SpellSchemeView);
            Settle();
            Assert.Contains(card, mage.SpellScheme.Value.Cards);
            Assert.DoesNotContain(card, mage.Hand);
            Assert.Contains(slots, slot => slot.Data.Item == card && slot.PlayableCard.Data == card);
            Assert.All(slots, slot => Assert.False(slot.CanAddElementIndicator.Visible));
        }

        /// <summary>
        /// A card the scheme has no slot for: every slot shows that it can't go there, and the
        /// scheme's click leaves it in the hand (PlayCardCommand.CanExecute) without holding the queue.
        /// </summary>
        [Fact]
        public void ACardTheSchemeDoesNotTakeStaysInTheHand()
        {
            StartBattle();
            var (mage, spell, _) = PickSpellForHand();
            var card = mage.Hand.FirstOrDefault(c => !mage.SpellScheme.Value.CanAddCard(c.CardType));
            Assert.True(card != null, "every card in hand fits " + spell);
            var slots = ViewOf(mage).SpellSchemeView.SpellType.CardSlotGroup.ViewsList.Cast<UICardSlotView>().ToList();
            Click(CardView(mage, card));
            Assert.All(slots, slot => Assert.True(slot.CanNotAddElementIndicator.Visible && !slot.CanAddElementIndicator.Visible));
            Click(ViewOf(mage).SpellSchemeView);
            Settle();
            Assert.Contains(card, mage.Hand);
            Assert.Empty(mage.SpellScheme.Value.Cards);
            Assert.True(CardView(mage, card).Visible);
            Assert.Empty(Errors);
        }

        /// <summary>
        /// A double click on a card (two clicks, then 300 ms with none) places it on the one scheme
        /// that takes it; the second click alone only releases the card.
        /// </summary>
        [Fact]
        public void ADoubleClickPlacesTheCard()
        {
            StartBattle();
            var (mage, spell, card) = PickSpellForHand();
            Assert.Single(Battle.PlayerMages, m => m.SpellScheme.Value != null);
            Click(CardView(mage, card));
            Click(CardView(mage, card));
            Assert.Contains(card, mage.Hand);
            Assert.True(Player.RunUntil(() => mage.SpellScheme.Value.Cards.Contains(card) && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 120), Why());
            Assert.DoesNotContain(card, mage.Hand);
        }

        /// <summary>
        /// Cards dragged onto the scheme until it is complete; the complete scheme's click, then
        /// the target's click casts it.
        /// </summary>
        [Fact]
        public void CastASpellAtAnEnemy()
        {
            StartBattle();
            var (mage, spell, _) = PickSpellForHand();
            // Each counted play after the first costs fatigue.
            for (int i = 0; i < 6 && !mage.SpellScheme.Value.IsComplete.Value; i++)
            {
                var card = mage.Hand.FirstOrDefault(c => mage.SpellScheme.Value.CanAddCard(c.CardType));
                if (card == null || !mage.CanPrepareAttack())
                    break;
                PlayByDrag(mage, card);
                Assert.Contains(card, mage.SpellScheme.Value.Cards);
            }
            Assert.True(mage.SpellScheme.Value.IsComplete.Value, "scheme " + spell + " not complete");

            var before = Snapshot();
            Click(ViewOf(mage).SpellSchemeView);
            if (spell.TargetSide == eTargetSide.Friend)
                Click(ViewOf(mage));
            else
                Click(Screen.Enemies.First(v => v.Data != null));
            Assert.True(Player.RunUntil(() => SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning && Snapshot() != before, 1200), Why());
            Assert.Null(mage.SpellScheme.Value);
        }

        /// <summary>
        /// On the first chapter's map the first apprentice's spell tree (its profile's school)
        /// unlocks the school's level-2 spell, then its level-3 single spell; after the chapter the
        /// Scriptorium's add-school form teaches the second apprentice Protection, whose deck brings Miasm.
        /// In a battle on the second chapter's map both schemes take cards from the mages' hands by clicks
        /// and cast: the level-3 spell's tokens go on the enemy clicked, Protection's on the mages.
        /// </summary>
        [Fact]
        public void CastALearnedSpellAndANewSchoolsSpell()
        {
            GameBoot.Ensure();
            Character first = null, second = null;
            SpellType higher = null, ward = GameData.ElementSpells_Obj.Protection1;
            // Enemies that neither start with a ward nor resist the four starting schools' tokens.
            var tokens = GameData.SpellClasses.Take(4).Select(c => c.Token).ToList();
            StartBattle(GameData.Creatures.First(c => c.EncounterEntity != null && c.EncounterEntity.Attacks.Any(a => a.Chance > 0)
                && c.EncounterEntity.StartAbilities.Count == 0 && !c.EncounterEntity.Immune.Intersect(tokens).Any()), onMap: () =>
            {
                first = SM.Game.PlayerParty.Members.OfType<Character>().First();
                second = SM.Game.PlayerParty.Members.OfType<Character>().ElementAt(1);
                SpellClass school = first.SpellSystem.SpellClasses[0];
                higher = GameData.ElementSpells.Single(s => s.EditorObjectName == school.StartSpells[0].EditorObjectName.Replace("1", "3Single"));
                SM.Game.ScoreContainer.ChangeEssenceScore(higher.EssenceCost[0].Essence, higher.EssenceCost[0].Value + higher.RequiredSpell.EssenceCost[0].Value);
                Click(GM.UIManager.GetForm<UIGameCoreForm>(), "PartyView/FirstMemberButton");
                var profile = GM.UIManager.GetForm<UICharacterProfileForm>();
                Player.Frame();
                Click(profile.SpellClassesView.GetView(school));
                var tree = GM.UIManager.GetForm<UISpellTreeForm>();
                foreach (var spell in new[] { higher.RequiredSpell, higher })
                {
                    Click(tree.GetComponentsInChildren<UISpellTypeView>().Single(v => v.Data == spell).UnlockSpellButton);
                    Click(GM.UIManager.GetForm<UISpellUnlockConfirmationForm>().ButtonOk);
                    Settle();
                }
                Assert.Contains(higher, first.SpellSystem.KnownSpells);
                tree.Hide();
                profile.Hide();

                CampaignTests.Run(new CompleteMapCommand());
                var room = CampaignTests.OpenRoomInTheSpire<UIScriptoriumRoom>(GameData.Rooms_Obj.Scriptorium);
                Click(((UICharacterView)room.CharactersGroup.GetView(second)).AddSpellSchoolButton);
                Click(GM.UIManager.GetForm<UIMagicSchoolUnlockForm>().GroupView.ViewsList.Single(item => item.Data.SpellClass == ward.SpellClass));
                Assert.Contains(ward, second.SpellSystem.KnownSpells);
                room.Hide();
                Click(GM.UIManager.GetForm<UISpireForm>(), "SpireButton");
                Assert.False(UIDiscoveryController.instance.gameObject.activeInHierarchy);
                CampaignTests.StartFromTheCampaign(GameData.CampaignMaps_Obj.Chapter2);
            });
            Mage caster = Battle.PlayerMages.Single(m => m.Character == first), warder = Battle.PlayerMages.Single(m => m.Character == second);
            Assert.Contains(warder.Deck.Concat(warder.Hand), c => c.CardType == GameData.Cards_Obj.Miasm1);
            foreach (var (mage, spell) in new[] { (warder, ward), (caster, higher) })
            {
                Click(ViewOf(mage).Spellbook_Button);
                Click(GM.UIManager.GetForm<UISpellbookEncounterForm>().SpellTypeGroup_Known.ViewsList.Single(v => v.Data == spell));
                Settle();
                while (!mage.SpellScheme.Value.IsComplete.Value)
                {
                    // A card of any mage's hand that the scheme takes, the other mages' first; when no hand
                    // holds one, the scheme's mage draws a new hand, or, its actions spent, the round ends.
                    var (owner, card) = Battle.PlayerMages.Where(m => m.CanPrepareAttack()).OrderBy(m => m == mage).ThenBy(m => m.ActionsPerformed.Value)
                        .SelectMany(m => m.Hand.Select(c => (m, c))).FirstOrDefault(p => mage.SpellScheme.Value.CanAddCard(p.c.CardType));
                    Click(card != null ? CardView(owner, card) : mage.HasAction.Value ? ViewOf(mage).DrawNewHand_Button : Screen.EndRoundButton);
                    if (card == null)
                    {
                        WaitForPlayer();
                        continue;
                    }
                    Click(ViewOf(mage).SpellSchemeView);
                    Settle();
                    Assert.Contains(card, mage.SpellScheme.Value.Cards);
                }
            }
            foreach (var (mage, spell, side) in new[] { (caster, higher, eTargetSide.Enemy), (warder, ward, eTargetSide.Friend) })
            {
                Assert.Equal(side, spell.TargetSide);
                var token = (ConditionTokenType)spell.Abilities[0].Object;
                var enemies = Battle.Enemies.Concat(Battle.DeadEnemies).ToList();
                var (onSide, offSide) = side == eTargetSide.Enemy ? (enemies, Battle.Friends.ToList()) : (Battle.Friends.ToList(), enemies);
                int Tokens(List<BaseEntity> entities) => entities.Sum(e => e.GetTokenSystem.FindToken(token)?.Power ?? 0);
                int before = Tokens(onSide), off = Tokens(offSide);
                Click(ViewOf(mage).SpellSchemeView);
                Click(side == eTargetSide.Enemy ? Screen.Enemies.First(v => v.Data != null) : ViewOf(mage));
                Assert.True(Player.RunUntil(() => mage.SpellScheme.Value == null && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 1200), Why());
                Assert.True(Tokens(onSide) > before, spell + " " + Why());
                Assert.Equal(off, Tokens(offSide));
            }
        }

        /// <summary>Every entity's tokens, for seeing that a spell changed them.</summary>
        private static string Snapshot() => string.Join(";", Battle.Enemies.Concat(Battle.Friends).Concat(Battle.DeadEnemies)
            .Select(e => e + ":" + string.Join(",", e.GetTokenSystem.Tokens.Select(t => t.Type + "=" + t.Power))));

        [Fact]
        public void PickThenDiscardASpell()
        {
            StartBattle();
            // A mage's school view, which shows the school's name, opens the spellbook at that school; a second click closes it.
            var school = (UISpellClassView)ViewOf(FirstMage).SpellSchoolsView.ViewsList[0];
            Assert.Equal(TagValues.GetValue(school.Data.Name_TagID), school.Name.TextMeshProUGUI.text);
            Click(school);
            var book = GM.UIManager.GetForm<UISpellbookEncounterForm>();
            Assert.True(book != null && book.Visible);
            Assert.Same(school.Data.Token, book.FilterByToken);
            Click(school);
            Assert.Null(GM.UIManager.GetForm<UISpellbookEncounterForm>());

            var (mage, spell, card) = PickSpellForHand();
            PlayByClick(mage, card);
            Assert.Contains(card, mage.SpellScheme.Value.Cards);

            Click(ViewOf(mage).DiscardSpell_Button);
            Settle();
            Assert.Null(mage.SpellScheme.Value);
            Assert.Contains(card, mage.Discard);
        }

        [Fact]
        public void DrawANewHand()
        {
            StartBattle();
            var mage = FirstMage;
            var hand = mage.Hand.ToList();
            Assert.NotEmpty(hand);
            Click(ViewOf(mage).DrawNewHand_Button);
            Settle();
            Assert.NotEmpty(mage.Hand);
            Assert.All(hand, c => Assert.Contains(c, mage.Discard));
            Assert.Equal(mage.Discard.Count.ToString(), ViewOf(mage).DiscardCount.TextMeshProUGUI.text);
            Assert.All(mage.Hand, c => Assert.True(CardView(mage, c).Visible));
        }

        /// <summary>A redraw that would exhaust the mage asks first (the chaos-burn question); OK draws, and the burn's notice shows.</summary>
        [Fact]
        public void AnExhaustingRedrawAsksFirst()
        {
            StartBattle();
            var (mage, _, card) = PickSpellForHand();
            PlayByClick(mage, card);
            mage.TokenSystem.AddToken(GameData.ConditionTokens_Obj.Fatigue, mage.GetStatValue(GameData.Stats_Obj.Endurance) - mage.GetExtraActionCost().Power - (mage.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Fatigue)?.Power ?? 0));
            Click(ViewOf(mage).DrawNewHand_Button);
            var question = GM.UIManager.GetForm<UIChaosBurnConfirmationForm>();
            Assert.Equal("This will exhaust the mage and may give a chaos burn. Go on?", question.transform.Find("Question").GetComponent<TMPro.TextMeshProUGUI>().text);
            Click(question.ButtonOk);
            Assert.True(Player.RunUntil(() => SM.GameLogic.History.Any(c => c is DrawNewHandCommand), 600), Why());
            UINewChaosBurnNotification burn = null;
            Assert.True(Player.RunUntil(() => (burn = GM.UIManager.GetForm<UINewChaosBurnNotification>()) != null, 600), Why());
            Assert.Equal("Chaos burn", burn.Header.TextMeshProUGUI.text);
            Assert.NotEmpty(burn.TraitView.Name.TextMeshProUGUI.text);
        }

        /// <summary>An item of the select form's list clicked, then the form's use slot.</summary>
        private static void PickItem(UIInventoryItemSelectForm select, clItem item)
        {
            Assert.NotNull(select);
            Click(select.InventoryItemsGroup.ViewsList.Single(v => v.Data == item));
            Click(select.UseContainer);
        }

        [Fact]
        public void UseACurativeItemInBattle()
        {
            StartBattle();
            var mage = FirstMage;
            var type = GameData.Items.FirstOrDefault(t => t.Groups.Contains(GameData.ItemGroups_Obj.Curative) && mage.CanConsumeItem(t));
            Assert.NotNull(type);
            Battle.MageParty.Inventory.AddItem(type, 1);
            int count() => Battle.MageParty.Inventory.Items.Where(i => i.ItemType == type).Sum(i => i.Quantity);
            var before = count();
            Click(ViewOf(mage).UseItem_Button);
            PickItem(GM.UIManager.GetForm<UIPersonalInventoryItemSelectForm>(), Battle.MageParty.Inventory.Items.First(i => i.ItemType == type));
            PressOk<UIConsumptionConfirmationForm>();
            Settle();
            Assert.Equal(1, mage.ItemsConsumed.Value);
            if (type.RemovedAfterConsume)
                Assert.Equal(before - 1, count());
        }

        [Fact]
        public void UseAlchemyInBattle()
        {
            StartBattle();
            Assert.True(Battle.CanUseAlchemy.Value);
            var type = GameData.Items.First(t => !t.UseAbilities.IsNullOrEmpty());
            Battle.MageParty.Inventory.AddItem(type, 1);
            var item = Battle.MageParty.Inventory.Items.First(i => i.ItemType == type);
            Click(Screen.AlchemyButton);
            PickItem(GM.UIManager.GetForm<UIInventoryItemSelectForm>(), item);
            PressOk<UIConsumptionConfirmationForm>();
            Settle();
            Assert.False(Battle.CanUseAlchemy.Value);
            Assert.True(type.UseImmediately || Battle.ItemsToUse.Contains(item));
        }

        [Fact]
        public void UseTheSpecialPower()
        {
            // The mages come into the battle with their inspiration charged (it grows on the map, day by day).
            StartBattle(onMap: () => SM.Game.PlayerParty.Members.OfType<Character>().ToList().ForEach(c => c.Inspiration.ChangePoints(c.Inspiration.Trait.PowerCost)));
            var mage = FirstMage;
            var inspiration = mage.Character.Inspiration;
            Assert.True(mage.CanActivateInspiration());
            Click(ViewOf(mage).SpecialPower_Button);
            Assert.Equal(TagValues.GetValue(inspiration.Trait.Name_TagID), GM.UIManager.GetForm<UIInspirationConfirmationForm>().InspirationView.Name.TextMeshProUGUI.text);
            Assert.Equal("When the meter is full, the mage can call on it; the meter then empties.", GM.UIManager.GetForm<UIInspirationConfirmationForm>().InspirationView.Description.TextMeshProUGUI.text);
            PressOk<UIInspirationConfirmationForm>();
            // A power can end the battle (the end form then holds the queue).
            Assert.True(Player.RunUntil(() => SM.GameLogic.IsPaused || SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 1200), Why());
            Assert.Equal(0, inspiration.CurrentPoints);
            Assert.Contains(SM.GameLogic.History, c => c is ActivateInspirationCommand);
        }

        /// <summary>The mage's Retreat button, then OK; the commands are queued half a second after OK.</summary>
        private static void RetreatOne(Mage mage)
        {
            Click(ViewOf(mage).Retreat_Button);
            PressOk<UIModalDialogForm>();
            Assert.True(Player.RunUntil(() => !Battle.PlayerMages.Contains(mage) && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 1200), Why());
        }

        [Fact]
        public void RetreatOneMage()
        {
            StartBattle();
            Assert.True(Battle.CanRetreat.Value);
            var mage = FirstMage;
            RetreatOne(mage);
            Assert.False(mage.IsInEncounter.Value);
            Assert.Single(Screen.MageSlots, s => s.Visible);
        }

        /// <summary>
        /// A draft in a battle with a Giggler adult, whose Sickness counts each mage that enters the
        /// battle after it (IncreaseECCount): a fourth character joins (as the cheat AddCharacter
        /// queues it), a mage retreats and the spare is drafted into its slot by the slot's draft
        /// button, the form's character and its Confirm. At the next environment turn the
        /// ready Sickness brings ContagiousEnvironment, which the screen lists and which infects
        /// at once; the battle goes on to the player's next round.
        /// </summary>
        [Fact]
        public void DraftAMageThenTheEnvironmentTurn()
        {
            StartBattle(GameData.Creatures_Obj.GigglerAdult, 1);
            var sickness = Battle.Effects.OfType<EnviromentalCondition>().Single(e => e.Type == GameData.EnvironmentConditions_Obj.Sickness);
            Assert.NotNull(Screen.EnviromentalConditionGroup.GetView(sickness));
            Assert.NotNull(Screen.EnviromentalEffectGroup_Visuals.GetView(sickness));

            var join = new AddNewCharacterCommand(CharacterGenerator.GenerateCharacter(), SM.Game.PlayerParty);
            SM.GameLogic.AddCommand(join);
            Settle();
            var spare = join.Character;
            RetreatOne(FirstMage);
            var slot = Screen.MageSlots.Single(s => s.Visible);
            Click(slot.DraftButton);
            var form = GM.UIManager.GetForm<UICharacterDraftForm>();
            Assert.NotNull(form);
            Click(form.CharactersGroup.ViewsList.Single(v => v.Data == spare));
            Assert.Same(spare, slot.Character);
            Click(form.ConfirmButton);
            Settle();
            Assert.Contains(Battle.PlayerMages, m => m.Character == spare && !m.IsDead.Value);
            Assert.Same(spare, Screen.Mages[Screen.MageSlots.IndexOf(slot)].Data.Character);
            Assert.True(sickness.IsReady, sickness.ToString());

            var round = Battle.CurrentRound.Value;
            Click(Screen.EndRoundButton);
            Assert.True(Player.RunUntil(() => Battle.CurrentPhase is PlayerPhase && Battle.CurrentRound.Value == round + 1 && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning
                || Battle.CurrentPhase is WinPhase || Battle.CurrentPhase is LosePhase, 3000), Why());
            var contagion = Battle.Effects.Single(e => e.Type == GameData.EnviromentalEffects_Obj.ContagiousEnvironment);
            Assert.NotNull(Screen.EnviromentalEffectGroup.GetView(contagion));
            Assert.NotNull(Screen.EnviromentalEffectGroup_Visuals.GetView(contagion));
            Assert.Contains(SM.GameLogic.History, c => c is GetReadyEnviromentalEffectCommand ready && ready.Effect == contagion);
            Assert.Empty(Errors);
        }

        [Fact]
        public void EndTheRoundAndTheEnemiesTurn()
        {
            StartBattle();
            var round = Battle.CurrentRound.Value;
            var phases = new List<string>();
            Action<BattlePhase> record = phase => phases.Add(phase.ToString());
            CardBattleState.OnPhaseExecute += record;
            try
            {
                Click(Screen.EndRoundButton);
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

        /// <summary>
        /// An enraged enemy (EnrageCommand) chooses a target for each of its two attacks before casting it, and casts both.
        /// </summary>
        [Fact]
        public void AnEnragedEnemyCastsTwoAttacks()
        {
            StartBattle();
            var enemy = (Enemy)Battle.Enemies[0];
            int seen = SM.GameLogic.History.Count;
            SM.GameLogic.AddCommand(new EnrageCommand(enemy));
            Settle();
            var steps = SM.GameLogic.History.Skip(seen).OfType<ICommand>().ToList();
            var casts = steps.OfType<PlaySpellCommand>().Where(c => c.Owner == enemy).ToList();
            Assert.Equal(2, casts.Count);
            Assert.All(casts, c => Assert.NotEmpty(c.PlaySpellData.SpellTargetDatas));
            Assert.Empty(Errors);
        }

        /// <summary>
        /// An enemy reacts to a token only once its power reaches the effect's Cost (EntityReactCommand).
        /// A Flame's Fire tokens, added by the battle's token commands, leave a watchman guardian standing; the
        /// Fire that reaches its burn's Cost kills it and is spent, and its ashes go to the battle's loot, which the
        /// Loot button lists.
        /// </summary>
        [Fact]
        public void AnEnemyReactsOnceItsTokenReachesTheEffectsCost()
        {
            GameBoot.Ensure();
            StartBattle(GameData.Creatures_Obj.WatchmanGuardian);
            var guardian = (EncounterEntity)Battle.Enemies[0];
            var fire = GameData.ConditionTokens_Obj.Fire;
            int flame = GameData.ElementSpells_Obj.Fire1.Abilities[0].Power, cost = guardian.Type.Effects.Single(e => e.Token == fire).Cost;
            SM.GameLogic.AddCommands(TokenLogic.ChangeToken(guardian, fire, flame, FirstMage));
            Settle();
            Assert.False(guardian.IsDead.Value);
            Assert.Equal(flame, guardian.TokenSystem.FindToken(fire).Power);
            SM.GameLogic.AddCommands(TokenLogic.ChangeToken(guardian, fire, cost - flame, FirstMage));
            Settle();
            Assert.True(guardian.IsDead.Value, Why());
            Assert.Null(guardian.TokenSystem.FindToken(fire));
            Click(Screen.LootButton);
            Assert.Contains(GM.UIManager.GetForm<UILootForm>().ItemsGroup.ViewsList, v => v.Data.ItemType == GameData.Items_Obj.AshesDead);
        }

        /// <summary>
        /// Nothing queues RetreatPhase: with every mage gone CheckBattleStateCommand sets LosePhase,
        /// and UIEncounterEndForm shows its Retreat banner for it.
        /// </summary>
        [Fact]
        public void RetreatTheTeamThenTheResults()
        {
            StartBattle();
            var party = Battle.MageParty;
            Click(Screen.RetreatButton);
            Assert.Equal("Retreat", ((UITextView)GM.UIManager.GetForm<UIRetreatConfirmationForm>().ContentText).TextMeshProUGUI.text);
            PressOk<UIRetreatConfirmationForm>();
            Assert.True(Player.RunUntil(() => Battle.CurrentPhase is LosePhase && GM.UIManager.GetForm<UIEncounterEndForm>()?.Visible == true, 1200), Why());
            Assert.Empty(Battle.Friends);
            Assert.True(SM.GameLogic.IsPaused);
            Assert.True(party.MovePointsLeft >= CONST.RETREAT_MOVE_POINTS);

            // The end form's Confirm opens the results; their Confirm resumes the queue.
            var end = GM.UIManager.GetForm<UIEncounterEndForm>();
            Click(end.ConfirmButton);
            var results = GM.UIManager.GetForm<UIEncounterResultsForm>();
            Assert.True(results.Visible);
            Click(results.ConfirmButton);
            Assert.False(SM.GameLogic.IsPaused);
            Assert.True(Player.RunUntil(() => !(SM.GameLogic.CurrentState is CardBattleState) && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 1200), Why());
            Assert.True(GM.IsMapActive(), Why());
        }

        /// <summary>
        /// A mage killed in battle (the command a kill ability makes) kills its character: the death
        /// notice pauses the logic until its Confirm; the battle goes on and the mage's slot opens.
        /// </summary>
        [Fact]
        public void AMageDiesInBattle()
        {
            StartBattle();
            var mage = FirstMage;
            var slot = Screen.MageSlots[Screen.Mages.IndexOf(ViewOf(mage))];
            SM.GameLogic.AddCommand(new EncounterDeathCommand(mage, GameData.DeathTypes_Obj.Destroyed, null));
            Assert.True(Player.RunUntil(() => GM.UIManager.GetForm<UICharacterDeathNotification>()?.Visible == true, 600), Why());
            Assert.True(SM.GameLogic.IsPaused);
            var notice = GM.UIManager.GetForm<UICharacterDeathNotification>();
            Assert.Same(mage.Character, notice.CharacterView.Data);
            Click(notice.GetComponentsInChildren<UIButton>().Single());
            Assert.False(SM.GameLogic.IsPaused);
            Assert.Null(GM.UIManager.GetForm<UICharacterDeathNotification>());
            WaitForPlayer();
            Assert.DoesNotContain(mage, Battle.Friends);
            Assert.True(slot.Visible);
        }

        /// <summary>
        /// The Log button shows the battle's token commands from the history, through the
        /// AllowedCommands set of the form's prefab; the Deck info button shows each mage's deck
        /// info panel with the deck's next cards, and a mage's deck (its count shown) opens the deck
        /// preview form, which its close button hides. A token the enemy is immune to is logged, and
        /// its entry's view lets the commands go on once Escape closes the log.
        /// </summary>
        [Fact]
        public void TheBattleLogAndTheDeckInfo()
        {
            StartBattle();
            var (mage, spell, card) = PickSpellForHand();
            PlayByClick(mage, card);
            SM.GameLogic.AddCommand(new AddTokenCommand(Battle.Enemies[0], Battle.Enemies[0].GetImmuneTokens[0], 1, null));
            Settle();
            Assert.Equal(mage.Deck.Count.ToString(), ViewOf(mage).DeckCount.TextMeshProUGUI.text);
            Click(Screen.LogButton);
            var log = GM.UIManager.GetForm<UIEncounterLogForm>();
            Assert.True(log.Visible);
            var expected = SM.GameLogic.History.Where(c => c is AddTokenCommand || c is NextPhaseCommand n && n.Phase is PlayerPhase).ToList();
            Assert.NotEmpty(expected);
            Assert.All(expected, c => Assert.Contains(log.LogEntryGroup.DataList, e => e.Command == c));
            Assert.DoesNotContain(log.LogEntryGroup.DataList, e => e.Command is SpawnEnemyCommand);
            Assert.Contains(SM.GameLogic.History, c => c is SpawnEnemyCommand);
            Assert.Contains(log.LogEntryGroup.DataList, e => e.Command is ImmuneTokenCommand);
            GM.GameLogManager.SaveToFile();
            Assert.Contains("=== ROUND 1 ===", System.IO.File.ReadAllText(GM.GameLogManager.GameLogFilePath));
            // Escape closes it, as InputManager reports the key.
            GameBoot.Escape();
            Assert.False(log.Visible);
            Click(ViewOf(mage).DiscardSpell_Button);
            Settle();
            Assert.Null(mage.SpellScheme.Value);

            var view = ViewOf(mage);
            Click(Screen.DeckInfoButton);
            Assert.All(Battle.PlayerMages, m => Assert.True(ViewOf(m).DeckInfoPanel.Visible));
            Assert.Equal(mage.Deck.Take(view.DeckPreviewForm.PreviewCount), view.DeckPreviewForm.Cards.ViewsList.Select(v => v.Data));
            Click(Screen.DeckInfoButton);
            Assert.All(Battle.PlayerMages, m => Assert.False(ViewOf(m).DeckInfoPanel.Visible));

            Click(view.GetComponentInChildren<DeckPreviewController>());
            var preview = GM.UIManager.GetForm<UIDeckPreviewForm>();
            Assert.True(preview != null && preview.Visible);
            Assert.Equal(mage.Deck.Take(preview.PreviewCount), preview.Cards.ViewsList.Select(v => v.Data));
            Click(view.GetComponentInChildren<DeckPreviewController>().transform.Find("CloseDeckPreview"));
            Assert.Null(GM.UIManager.GetForm<UIDeckPreviewForm>());
        }

        /// <summary>
        /// The Loot button lists the battle's pooled loot; every enemy dies by the command a
        /// kill ability makes (AbilityLogic.KillEntity); CheckBattleStateCommand sets WinPhase, the
        /// party gets the loot and, for two gigglers killed, their family's GigglerBonus2 egg
        /// (PartyGetsBonusLoot); the results resume the queue, and the mages keep their lasting
        /// Damage but not the battle-only Fire.
        /// </summary>
        [Fact]
        public void WinWithTheLoot()
        {
            GameBoot.Ensure();
            StartBattle(GameData.Creatures_Obj.GigglerAdult);
            var party = Battle.MageParty;
            var mage = FirstMage;
            SM.GameLogic.AddCommands(TokenLogic.ChangeToken(mage, GameData.ConditionTokens_Obj.Fire, 1, null));
            SM.GameLogic.AddCommands(TokenLogic.ChangeToken(mage, GameData.ConditionTokens_Obj.Damage, 1, null));
            Settle();
            var type = GameData.Items.First(t => t.Groups.Contains(GameData.ItemGroups_Obj.Curative));
            int count(clItemType t) => party.Inventory.Items.Where(i => i.ItemType == t).Sum(i => i.Quantity);
            int egg = count(GameData.Items_Obj.GigglerEgg), before = count(type);
            Battle.Inventory.AddItem(type, 2);
            Click(Screen.LootButton);
            var loot = GM.UIManager.GetForm<UILootForm>();
            Assert.True(loot.Visible);
            Assert.Contains(loot.ItemsGroup.ViewsList, v => v.Data.ItemType == type);
            Assert.Equal(TagValues.GetValue(type.Name_TagID), ((UIItemView)loot.ItemsGroup.ViewsList.First(v => v.Data.ItemType == type)).ItemTypeView.Name.TextMeshProUGUI.text);
            loot.Hide();

            foreach (var enemy in Battle.Enemies.ToList())
                SM.GameLogic.AddCommand(new EncounterDeathCommand(enemy, GameData.DeathTypes_Obj.Destroyed, null));
            Assert.True(Player.RunUntil(() => Battle.CurrentPhase is WinPhase && GM.UIManager.GetForm<UIEncounterEndForm>()?.Visible == true, 1200), Why());
            Assert.Empty(Battle.Enemies);
            Assert.True(SM.GameLogic.IsPaused);

            Click(GM.UIManager.GetForm<UIEncounterEndForm>().ConfirmButton);
            var results = GM.UIManager.GetForm<UIEncounterResultsForm>();
            Assert.True(results.Visible);
            Assert.Contains(results.ItemsGroup.ViewsList, v => v.Data.ItemType == type);
            egg += results.ItemsGroup.ViewsList.Where(v => v.Data.ItemType == GameData.Items_Obj.GigglerEgg).Sum(v => v.Data.Quantity) + 1;
            Click(results.ConfirmButton);
            Assert.True(Player.RunUntil(() => !(SM.GameLogic.CurrentState is CardBattleState) && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 1200), Why());
            Assert.Equal(before + 2, count(type));
            Assert.Equal(egg, count(GameData.Items_Obj.GigglerEgg));
            Assert.Null(mage.Character.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Fire));
            Assert.Equal(1, mage.Character.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Damage)?.Power);
            Assert.True(GM.IsMapActive(), Why());
        }
    }
}
