using System;
using System.Collections.Generic;
using System.Linq;
using Cards;
using LogicEngine;
using VALSAFEN;
using Xunit;
using Player = UnityEngine.StandIn.Player;
using static GameTests.GameBoot;

namespace GameTests
{
    /// <summary>
    /// The campaign and the Spire: each feature's test goes through its screen (the views
    /// and buttons the form's prefab holds) and checks the game state; the rules' tests call the logic.
    /// </summary>
    public class CampaignTests : IDisposable
    {
        /// <summary>Each test leaves the game as the boot does, at the main menu with an idle queue.</summary>
        public void Dispose()
        {
            BackToTheMenu();
            SM.Clear();
        }

        /// <summary>A fresh game as MainLogic.CreateGame makes it and StartGame initialises it, without opening a map.</summary>
        private static Game NewGame(int magicScore = 100)
        {
            BackToTheMenu();
            MainLogic.CreateGame(Difficulty());
            SM.GameLogic.Init();
            SM.Game.ScoreContainer.MagicScore = magicScore;
            return SM.Game;
        }

        /// <summary>The new game data UIDifficultySettingsForm.Accept gives with its toggles off.</summary>
        private static NewGameData Difficulty()
        {
            var data = new NewGameData();
            foreach (var (tag, value) in new[] { (Dictionary.Tags_Obj.RESOURCE_MULTIPLICATOR, 2), (Dictionary.Tags_Obj.PARTY_MEMBERS_MAX, 6),
                         (Dictionary.Tags_Obj.PARTY_FAMILY_MAXIMUM, 80), (Dictionary.Tags_Obj.SPAWNING_TIME, 2),
                         (Dictionary.Tags_Obj.FATIGUE_RETREAT, 2), (Dictionary.Tags_Obj.MAX_AILMENTS, 3) })
                data.DifficultyModifiers.Add(new StringValue { Key = tag.Key, Value = value });
            return data;
        }

        /// <summary>The errors logged since the last BackToTheMenu, shown when the queue stalls.</summary>
        private static readonly List<string> Errors = new List<string>();

        static CampaignTests()
        {
            UnityEngine.Application.logMessageReceived += (text, trace, type) =>
            {
                if (type == UnityEngine.LogType.Error || type == UnityEngine.LogType.Exception)
                    Errors.Add(text + " @ " + (trace ?? "").Split('\n')[0].Trim());
            };
        }

        /// <summary>Drops a game an earlier test left, as the main menu does, and clears the command queue.</summary>
        private static void BackToTheMenu()
        {
            GameBoot.Ensure();
            if (GM.GameManager.IsGameLoaded)
            {
                GM.GameManager.ShowMainMenu();
                Player.Frame();
            }
            SM.GameLogic?.Clear();
            Errors.Clear();
        }

        internal static void Run(params ICommand[] commands)
        {
            SM.GameLogic.IsPaused = false;
            SM.GameLogic.AddCommands(commands.ToList());
            // The player closes a chapter intro or outro, which holds the queue while it shows.
            bool done = Player.RunUntil(() =>
            {
                var chapterForm = GM.UIManager.GetForm<UIChapterIntroForm>();
                if (chapterForm != null && chapterForm.Visible)
                    chapterForm.Hide();
                return SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning;
            }, 600);
            Assert.True(done, GameLogic.CurrentCommand + " " + SM.GameLogic.CurrentState + " delays=" + DelayHolders() + " | " + string.Join("\n", Errors.Distinct().Take(5)));
        }

        /// <summary>What holds the command queue (DelayController), for a stalled queue's message.</summary>
        private static string DelayHolders()
        {
            var dict = (System.Collections.IDictionary)typeof(DelayController).GetField("_delayDict", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(DelayController.instance);
            return string.Join(";", dict.Keys.Cast<object>().Select(k => k + ":" + string.Join(",", ((System.Collections.IEnumerable)dict[k]).Cast<object>())));
        }

        /// <summary>UISpireForm.BuildRoom after the confirmation: Spire.BuildRoom queues the command.</summary>
        private static BaseRoom Build(RoomType type, int x = 1, int y = 0)
        {
            var pos = new DoubleInt(x, y);
            Assert.True(SM.Game.Spire.CanBuildRoom(type, pos));
            SM.Game.Spire.BuildRoom(type, pos);
            Run();
            return SM.Game.Spire.GetRoom(type);
        }

        private static int Count(clItemType type) => SM.Game.PlayerParty.Inventory.Items.Where(i => i.ItemType == type).Sum(i => i.Quantity);

        private static List<Character> Party => SM.Game.PlayerParty.Members.OfType<Character>().ToList();

        /// <summary>A new game as the main menu makes it: the game scenes, then the first chapter's map.</summary>
        private static void NewGameOnTheMap()
        {
            BackToTheMenu();
            GM.GameManager.CreateNewGame(Difficulty());
            Assert.True(Player.RunUntil(() => GM.IsMapActive() && SM.GameLogic.CurrentState is GameRoundState, 600),
                string.Join("\n", Errors.Distinct().Take(5)));
            Assert.Same(GameData.CampaignMaps_Obj.Chapter1, SM.Game.Map.Settings.CampaignMap);
        }

        static VALSAFEN.UI.UIGameCoreForm Core => GM.UIManager.GetForm<VALSAFEN.UI.UIGameCoreForm>();

        /// <summary>
        /// The party walked hex by hex as the player clicks it (party, then the next hex), the day ended
        /// when its move points run out; stops on the last hex, where the place's form or battle opens.
        /// </summary>
        private static void Go(params (int q, int r)[] steps)
        {
            foreach (var (q, r) in steps)
                Step(new HexCoord(q, r));
        }

        private static void Step(HexCoord hex)
        {
            var party = SM.Game.PlayerParty;
            for (int tries = 0; party.Coord != hex; tries++)
            {
                CloseNotices();
                Assert.True(tries < 3 && Player.RunUntil(Idle, 600), "stuck before " + hex + ": " + SM.GameLogic.CurrentState + " " + string.Join("\n", Errors.Distinct().Take(5)));
                if (party.MovePointsLeft >= MapUtils.CoordData(hex).BiomeType.MoveCost)
                {
                    GM.EventManager.OnMapCoordLeftClick(party.Coord);
                    GM.EventManager.OnMapCoordLeftClick(hex);
                    Player.RunUntil(() => party.Coord == hex, 120);
                    continue;
                }
                int round = SM.Game.Round;
                Click(Core, "EndDayButton");
                Assert.True(Player.RunUntil(() => SM.Game.Round == round + 1 && Idle(), 600));
            }
        }

        /// <summary>The party walked to the place of this type, each step to the free neighbour nearest it.</summary>
        private static void GoTo(clLocationType type)
        {
            var map = SM.Game.Map;
            var party = SM.Game.PlayerParty;
            HexCoord place = map.Locations.Single(l => l.Type == type).Coord;
            for (int step = 0; step < 20 && party.Coord != place; step++)
                Step(party.Coord.Neighbors().Where(c => c == place || map.GetCoordData(c)?.Location == null && map.GetCoordData(c)?.Party == null
                    && map.IsAccessible(c)).OrderBy(c => HexCoord.Distance(c, place)).First());
            Assert.Equal(place, party.Coord);
        }

        /// <summary>The place's offer (UIInterestPointActivationForm) read (its text shown) and accepted.</summary>
        private static void Accept()
        {
            UIInterestPointActivationForm offer = null;
            Assert.True(Player.RunUntil(() => (offer = GM.UIManager.GetForm<UIInterestPointActivationForm>())?.Visible == true, 300), SM.GameLogic.CurrentState + " " + string.Join("\n", Errors.Distinct().Take(5)));
            Assert.NotEmpty(offer.Description.TextMeshProUGUI.text);
            Click(offer.OkButton);
        }

        /// <summary>A new quest's notice read (its name and description): its button opens the quest form on it, which Escape closes.</summary>
        private static QuestGoal ReadNewQuest(QuestStage stage)
        {
            UINewQuestNotification notice = null;
            Assert.True(Player.RunUntil(() => (notice = GM.UIManager.GetForm<UINewQuestNotification>())?.Visible == true, 600));
            Assert.NotEmpty(notice.QuestGoalView.Name.TextMeshProUGUI.text);
            Assert.NotEmpty(notice.QuestGoalView.Description.TextMeshProUGUI.text);
            Click(notice, "QuestButton");
            var quest = SM.Game.Quests.Single(q => q.Stage == stage);
            Assert.Same(quest, GM.UIManager.GetForm<UIQuestForm>().questGoalView.Data);
            Escape();
            Assert.False(quest.CheckCanComplete());
            return quest;
        }

        /// <summary>
        /// The battle won by clicks: a mage whose hand pays for a known spell giving one of these tokens picks it in the
        /// spellbook, fills its scheme card by card and casts it at the enemy; else such a mage draws a new hand, once a
        /// round, and the round ends. A play or redraw that would exhaust its mage asks first (the chaos burn): it is
        /// declined and that mage rests for the round. The end form and the results are confirmed.
        /// </summary>
        private static void WinByTokens(params ConditionTokenType[] tokens)
        {
            bool redrawn = false;
            UIMageView view = null;
            var tired = new List<Mage>();
            for (int round = 0, turn = 0; round < 10 && turn++ < 40 && Player.RunUntil(() => SM.GameLogic.CurrentState is CardBattleState battle
                && (BattleIdle() || battle.CurrentPhase is WinPhase), 3000) && !(CardBattleState.instance.CurrentPhase is WinPhase);)
            {
                var screen = BattleController.instance;
                var question = GM.UIManager.GetForm<UIChaosBurnConfirmationForm>();
                if (question?.Visible == true)
                {
                    Click(question.ButtonCancel);
                    tired.Add(view.Data);
                }
                var casts = CardBattleState.instance.PlayerMages.Where(m => m.CanPrepareAttack() && !tired.Contains(m)).SelectMany(m => m.Character.SpellSystem.KnownSpells
                    .Where(spell => spell.Abilities.Any(a => tokens.Contains(a.Object))).Select(spell => (m, spell))).ToList();
                var (mage, spell) = casts.FirstOrDefault(c => c.spell.ElementCosts.All(cost => c.m.Hand.Sum(card => card.CardType.ElementCosts.Where(e => e.Element == cost.Element).Sum(e => e.Cost)) >= cost.Cost));
                view = casts.Count == 0 ? null : screen.Mages.SingleOrDefault(v => v.Data == (mage ?? casts[0].m));
                if (mage == null)
                {
                    if (redrawn || view == null)
                        tired.Clear();
                    Click(redrawn || view == null ? screen.EndRoundButton : view.DrawNewHand_Button);
                    round += redrawn || view == null ? 1 : 0;
                    redrawn = !redrawn && view != null;
                    continue;
                }
                Click(view.Spellbook_Button);
                Click(GM.UIManager.GetForm<UISpellbookEncounterForm>().SpellTypeGroup_Known.ViewsList.Single(v => v.Data == spell));
                for (int i = 0; i < 6 && Player.RunUntil(() => SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 600) && !mage.SpellScheme.Value.IsComplete.Value; i++)
                {
                    Click(view.Cards.Single(v => v.Data == mage.Hand.First(c => mage.SpellScheme.Value.CanAddCard(c.CardType))));
                    Click(view.SpellSchemeView);
                }
                Click(view.SpellSchemeView);
                Click(screen.Enemies.First(v => v.Data != null));
            }
            Assert.True(CardBattleState.instance.CurrentPhase is WinPhase, CardBattleState.instance.CurrentPhase + " " + string.Join("\n", Errors.Distinct().Take(5)));
            Assert.True(Player.RunUntil(() => GM.UIManager.GetForm<UIEncounterEndForm>()?.Visible == true, 1200));
            Click(GM.UIManager.GetForm<UIEncounterEndForm>().ConfirmButton);
            Click(GM.UIManager.GetForm<VALSAFEN.UI.UIEncounterResultsForm>().ConfirmButton);
        }

        /// <summary>
        /// A story's fight on the place its Fight line creates on the party's hex, whose guards are more than the first
        /// chapter's party can beat: they die as WinWithTheLoot's enemies do, wave by wave, and the end form and the results are
        /// confirmed; the place's win tells the next story.
        /// </summary>
        private static Story WinTheStoryFight(clLocationType place, string choice = null)
        {
            Assert.True(Player.RunUntil(BattleIdle, 1200), SM.GameLogic.CurrentState + " " + string.Join("\n", Errors.Distinct().Take(5)));
            Assert.Same(place, CardBattleState.instance.Location?.Type);
            for (int wave = 0; wave < 4 && !(CardBattleState.instance.CurrentPhase is WinPhase); wave++)
            {
                foreach (var enemy in CardBattleState.instance.Enemies.ToList())
                    SM.GameLogic.AddCommand(new EncounterDeathCommand(enemy, GameData.DeathTypes_Obj.Destroyed, null));
                Player.RunUntil(() => BattleIdle() || CardBattleState.instance.CurrentPhase is WinPhase, 1200);
            }
            WinByTokens();
            return PlayStoryForm(choice);
        }

        /// <summary>
        /// The first chapter played by walking and clicking: over the bridge, whose trigger destroys it and tells the
        /// story that gives WildLands; the burned village's two stories and the scavengers' camp; the Spire chest
        /// completes WildLands, whose story gives MagicNode; the black site's deal leaves the prisoners' remains; the
        /// magic source's battle completes MagicNode, whose story places the cairn; the cairn ends the chapter. The
        /// haunted palace (its guards' battle tells the demon master's story, whose choices change the camp) is left.
        /// </summary>
        private static void PlayTheFirstChapter()
        {
            Go((-1, 3), (-1, 4), (-1, 5), (-1, 6), (-1, 7));
            Assert.Same(GameData.Stories_Obj.ChaseBridgeCrossed_Story, PlayStoryForm());
            // The story gave WildLands; the bridge is gone behind the party (BridgeDestroyed_MapModifier).
            var wildLands = ReadNewQuest(GameData.QuestStages_Obj.WildLands);
            Assert.False(SM.Game.Map.IsAccessible(new HexCoord(-1, 6)));

            Go((0, 7), (1, 7));
            Accept();
            Assert.Same(GameData.Stories_Obj.DistressedVillage_Story, PlayStoryForm());
            Assert.Null(MapUtils.CoordData(new HexCoord(1, 7)).Location);
            Go((2, 7), (3, 7));
            Accept();
            Assert.Same(GameData.Stories_Obj.WildMage_Story, PlayStoryForm("Feed outcome."));
            Go((2, 8));
            Accept();
            Assert.Same(GameData.Stories_Obj.ScavengersCamp_Story, PlayStoryForm());
            // The Spire chest completes WildLands only when the party reaches it; its story gives MagicNode.
            Go((1, 8), (0, 8), (-1, 8), (-2, 8));
            Assert.False(wildLands.CheckCanComplete());
            Go((-3, 8));
            Accept();
            Assert.Same(GameData.Stories_Obj.SuppliesComplete_Story, PlayStoryForm());
            Assert.Contains(wildLands, SM.Game.CompletedQuests);
            var magicNode = ReadNewQuest(GameData.QuestStages_Obj.MagicNode);
            Go((-4, 9));
            Accept();
            Assert.Same(GameData.Stories_Obj.BlackSiteEnlightenerTalk_Story, PlayStoryForm("Deal."));
            Assert.True(Player.RunUntil(Idle, 600));
            Assert.Same(GameData.InterestPointTypes_Obj.C1_Prison_Remains4, MapUtils.CoordData(new HexCoord(-3, 9)).Location?.Type);
            Go((-3, 8), (-2, 8), (-2, 9), (-1, 9));
            Assert.False(magicNode.CheckCanComplete());
            Go((0, 9));
            WinByTokens(GameData.ConditionTokens_Obj.Frost);
            // The source's win completes MagicNode, whose story places the cairn (CairnC1_MapModifier); the cairn ends the chapter.
            Assert.Same(GameData.Stories_Obj.AlmostHome_Story, PlayStoryForm());
            Assert.Contains(magicNode, SM.Game.CompletedQuests);
            Assert.True(Player.RunUntil(Idle, 600));
            Assert.Same(GameData.InterestPointTypes_Obj.ExitCairn, MapUtils.CoordData(new HexCoord(1, 9)).Location?.Type);
            Go((1, 9));
            Accept();
            Run();
        }

        /// <summary>
        /// The first chapter played to its end leads to the Spire with the chapter's rooms built, and
        /// autosaves it: the main menu's Continue brings back this party in the Spire.
        /// </summary>
        [Fact]
        public void FinishAChapterAndReturnToTheSpire()
        {
            BackToTheMenu();
            // The roster gives the schools in turn: fire, frost, damage.
            ShellTests.StartNewGame();
            var names = Party.Select(c => c.Name).ToList();
            bool saved = false;
            Action onSaved = () => saved = true;
            GM.EventManager.OnGameSaveComplete += onSaved;
            PlayTheFirstChapter();
            void InTheSpire()
            {
                Assert.True(SM.Game.Campaign.IsComplete(GameData.CampaignMaps_Obj.Chapter1));
                Assert.IsType<CampaignState>(SM.GameLogic.CurrentState);
                Assert.Null(SM.Game.Map);
                Assert.Contains(GameData.CampaignMaps_Obj.Chapter2, SM.Game.Campaign.GetAvailableMaps);
                // CampaignProgressManager.OnCompleteMap builds the first chapter's rooms.
                foreach (RoomType room in new[] { GameData.Rooms_Obj.AltarOfRestoration, GameData.Rooms_Obj.Scriptorium,
                             GameData.Rooms_Obj.LivingQuarters, GameData.Rooms_Obj.Beacon })
                    Assert.True(room.IsBuilt(), room.EditorObjectName);
            }
            InTheSpire();
            Assert.True(Player.RunUntil(() => saved, 600));
            GM.EventManager.OnGameSaveComplete -= onSaved;
            BackToTheMenu();
            Click(GM.UIManager.GetForm<VALSAFEN.UI.UIMainMenuForm>().ContinueButton);
            Assert.True(Player.RunUntil(() => GM.IsGameActive() && SM.GameLogic?.CurrentState is CampaignState, 600));
            Assert.Equal(names, Party.Select(c => c.Name));
            InTheSpire();
        }

        /// <summary>
        /// The black site's inquisitor attacked: his place becomes his encounter on the party's hex, where his guards
        /// are fought; the win tells the prisoners' fate.
        /// </summary>
        [Fact]
        public void TheInquisitorAttackedIsFoughtAndTellsThePrisonersFate()
        {
            BackToTheMenu();
            ShellTests.StartNewGame();
            Go((-1, 3), (-1, 4), (-1, 5), (-1, 6), (-1, 7));
            PlayStoryForm();
            ReadNewQuest(GameData.QuestStages_Obj.WildLands);
            Go((-2, 7), (-3, 7), (-4, 8), (-4, 9));
            Accept();
            Assert.Same(GameData.Stories_Obj.BlackSiteEnlightenerTalk_Story, PlayStoryForm("Attack outcome."));
            Assert.Same(GameData.Stories_Obj.BlackSitePrisonersFate_Story, WinTheStoryFight(GameData.LocationTypes_Obj.EnlightenerEncounter, "Use."));
        }

        /// <summary>
        /// Back in the Spire, the entry chamber's Map button opens the campaign form with the party and the
        /// chapters the first one unlocks: the next one, and one to come, whose view opens its upcoming chapter
        /// form. The form's buttons open the inventory and the cauldron. An ailment added there (terminal
        /// AddInjury, AddPoisoning) shows its notice, and the queue goes on.
        /// </summary>
        [Fact]
        public void TheSpiresMapButtonOpensTheCampaign_AndAnAilmentShowsItsNotice()
        {
            NewGameOnTheMap();
            Run(new CompleteMapCommand());
            var campaign = OpenCampaign();
            Assert.Equal(Party, campaign.PartyView.CharactersGroup.ViewsList.Select(view => view.Data));
            Assert.Equal(Party.Select(ch => ch.Name), campaign.PartyView.CharactersGroup.ViewsList.Select(view => ((VALSAFEN.UI.UICharacterView)view).Name.TextMeshProUGUI.text));
            Assert.True(campaign.CampaignMapGroup.GetView(GameData.CampaignMaps_Obj.Chapter2).Visible);
            Assert.False(campaign.CampaignMapGroup.GetView(GameData.CampaignMaps_Obj.Chapter3).Visible);
            // Chapter5 comes with Chapter2.
            Assert.False(campaign.transform.Find("UpcomingChapters/Chapter5").gameObject.activeSelf);
            Click(campaign.transform.Find("UpcomingChapters/Chapter6"));
            var upcoming = GM.UIManager.GetForm<UIUpcomingChapterForm>();
            Assert.Equal("The Rusted Forest", upcoming.CampaignMapView.Name.TextMeshProUGUI.text);
            Escape();
            Assert.Null(GM.UIManager.GetForm<UIUpcomingChapterForm>());
            Click(campaign.transform.Find("InventoryButton"));
            Assert.True(GM.UIManager.GetForm<VALSAFEN.UI.UIInventoryItemSelectForm>().Visible);
            Escape();
            Click(campaign.transform.Find("ConcoctionButton"));
            Assert.True(GM.UIManager.GetForm<UIAlchemyCauldronForm>().Visible);
            Escape();
            Assert.True(campaign.Visible);

            CommandTerminal.Terminal.Shell.RunCommand("AddInjury injury6permanent");
            Assert.Null(CommandTerminal.Terminal.Shell.IssuedErrorMessage);
            Run();
            var notice = GM.UIManager.GetForm<UINewInjuryNotification>();
            Assert.True(notice != null && notice.Visible, string.Join("\n", Errors.Distinct().Take(5)));
            Assert.Contains(notice.CharacterView.Data, Party);
            CommandTerminal.Terminal.Shell.RunCommand("AddPoisoning redstranglers");
            Run();
            UINewPoisonNotification poison = GM.UIManager.GetForm<UINewPoisonNotification>();
            Assert.Equal("Poisoned", poison.Header.TextMeshProUGUI.text);
            Assert.NotEmpty(poison.poisonTraitView.TraitView.Name.TextMeshProUGUI.text);
            Assert.Empty(Errors);
        }

        /// <summary>The Spire form's slot view at a place of the Spire (UIRoomSlotView.Pos).</summary>
        private static UIRoomSlotView Slot(UISpireForm spire, int x, int y) =>
            spire.RoomSlotGroup.ViewsList.Cast<UIRoomSlotView>().Single(view => view.Pos == new UnityEngine.Vector2Int(x, y));

        /// <summary>
        /// Back in the Spire after the first chapter, the entry chamber's Rooms button opens the
        /// Spire form. The chapter's rebuilt Spire has no Portal (CampaignProgressManager.OnCompleteMap),
        /// so its empty slot clicked offers the rooms to build; the Portal picked and confirmed is built
        /// there and paid for, and the slot clicked again opens the Portal's form, the campaign. The Spire
        /// form's Spire button brings back the entry chamber the Rooms button hid.
        /// </summary>
        [Fact]
        public void ASpireSlotBuildsItsRoomAndOpensIt()
        {
            NewGameOnTheMap();
            Run(new CompleteMapCommand());
            SM.Game.ScoreContainer.MagicScore = 100;
            var chamber = GM.UIManager.GetForm<VALSAFEN.UI.UISpireMasterChamberForm>();
            Click(chamber.transform.Find("RoomsButton"));
            var spire = GM.UIManager.GetForm<UISpireForm>();
            Assert.True(spire != null && spire.Visible);
            Assert.Null(GM.UIManager.GetForm<VALSAFEN.UI.UISpireMasterChamberForm>());
            Player.Frame();
            RoomType portal = GameData.Rooms_Obj.Portal;
            Assert.Contains(portal, spire.RoomTypeGroup.DataList);
            var slot = Slot(spire, 0, 0);
            Assert.Null(slot.Data.Room);
            Assert.Equal(SM.Game.Spire.GetFloorCost(slot.Data.Floor).ToString(), slot.Cost.ValueText.TextMeshProUGUI.text);

            Click(slot);
            var select = GM.UIManager.GetForm<UISelectRoomForm>();
            Assert.True(select != null && select.Visible);
            // Built rooms are not offered again.
            Assert.DoesNotContain(GameData.Rooms_Obj.Beacon, select.RoomTypeGroup.DataList);
            var portalView = (UIRoomTypeView)select.RoomTypeGroup.GetView(portal);
            Assert.Equal("Portal", portalView.Name.TextMeshProUGUI.text);
            Click(portalView);
            Assert.Null(GM.UIManager.GetForm<UISelectRoomForm>());
            var confirm = GM.UIManager.GetForm<UIRoomTypeBuildConfirmationForm>();
            Assert.True(confirm != null && confirm.Visible);
            Assert.Equal("Build this room?", ((VALSAFEN.UI.UITextView)confirm.TitleText).TextMeshProUGUI.text);
            Click(confirm.ButtonOk);
            Assert.True(Player.RunUntil(() => portal.IsBuilt() && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 600));
            Assert.Equal(new DoubleInt(0, 0), SM.Game.Spire.GetRoom(portal).Coordinate);
            Assert.Equal(90, SM.Game.ScoreContainer.MagicScore);
            Assert.Same(portal, slot.RoomTypeView.Data);
            Assert.Equal("Portal", slot.RoomTypeView.Name.TextMeshProUGUI.text);

            Click(slot);
            var campaign = GM.UIManager.GetForm<VALSAFEN.UI.UICampaignForm>();
            Assert.True(campaign != null && campaign.Visible, string.Join("\n", Errors.Distinct().Take(5)));
            Escape();
            Click(spire.transform.Find("SpireButton"));
            Assert.Null(GM.UIManager.GetForm<UISpireForm>());
            Assert.True(GM.UIManager.GetForm<VALSAFEN.UI.UISpireMasterChamberForm>().Visible);
            Assert.Empty(Errors);
        }

        /// <summary>
        /// Back in the Spire, the campaign form's next chapter clicked shows in its map view, whose Start
        /// button starts that chapter's map: the map screen shows the party and its pointmen. With a member
        /// sent to the Spire while the form was open before, the two left cannot start it until the third
        /// joins again.
        /// </summary>
        [Fact]
        public void TheNextChapterStartsFromTheCampaign()
        {
            NewGameOnTheMap();
            Run(new CompleteMapCommand());
            var roster = OpenCampaign().GetComponentInChildren<UIPartyManagmentController>();
            Click(roster.PartyCharactersGroup.GetView(Party[0]));
            Click(roster.RemoveFromPartyButton);
            Escape();
            var campaign = OpenCampaign();
            roster = campaign.GetComponentInChildren<UIPartyManagmentController>();
            Click(campaign.CampaignMapGroup.GetView(GameData.CampaignMaps_Obj.Chapter2));
            Assert.Equal("The Weaver Forest", campaign.SharedMapView.Name.TextMeshProUGUI.text);
            Assert.False(campaign.UnavailableText.gameObject.activeSelf);
            Assert.False(campaign.StartMapButton.Button.interactable);
            Click(roster.SpireCharactersGroup.ViewsList.Single());
            Click(roster.AddToPartyButton);
            Assert.True(campaign.StartMapButton.Button.interactable);
            Click(campaign.StartMapButton);
            OnTheNewMap();
            Assert.Same(GameData.CampaignMaps_Obj.Chapter2, SM.Game.Map.Settings.CampaignMap);
            var core = GM.UIManager.GetForm<VALSAFEN.UI.UIGameCoreForm>();
            Assert.True(core != null && core.Visible);
            Assert.Same(SM.Game.PlayerParty, core.PartyView.Data);
            Assert.Equal(Party, core.PartyView.GetComponent<UIPointMenController>().PointmenCharactersGroup.DataList);
            Assert.Empty(Errors);
        }

        /// <summary>
        /// The room's form as the player opens it after the first chapter: the entry chamber's Rooms button,
        /// then the room's slot in the Spire form.
        /// </summary>
        internal static T OpenRoomInTheSpire<T>(RoomType type) where T : VALSAFEN.UI.UIForm
        {
            Click(GM.UIManager.GetForm<VALSAFEN.UI.UISpireMasterChamberForm>().transform.Find("RoomsButton"));
            var spire = GM.UIManager.GetForm<UISpireForm>();
            Player.Frame();
            Click(spire.RoomSlotGroup.ViewsList.Single(view => view.Data.RoomType == type));
            var form = GM.UIManager.GetForm<T>();
            Assert.True(form != null && form.Visible, string.Join("\n", Errors.Distinct().Take(5)));
            return form;
        }

        /// <summary>
        /// The living quarters the first chapter builds, clicked in the Spire, show every character and a
        /// view of each item the party holds.
        /// </summary>
        [Fact]
        public void LivingQuartersShowsEveryCharacterAndTheInventory()
        {
            NewGameOnTheMap();
            Run(new CompleteMapCommand());
            SM.Game.PlayerParty.Inventory.AddItem(GameData.Items_Obj.MoonFruit, 2);
            var form = OpenRoomInTheSpire<UIBarracksRoom>(GameData.Rooms_Obj.LivingQuarters);
            Assert.Equal(SM.Game.Characters, form.CharactersGroup.ViewsList.Select(view => view.Data));
            Assert.Equal(SM.Game.PlayerParty.Inventory.Items, form.InventoryView.ItemsGroup.DataList);
            var items = form.InventoryView.ItemsGroup.ViewsList;
            Assert.Equal(3, items.Count);
            var moonFruit = (VALSAFEN.UI.UIItemView)items.Single(view => view.Data.ItemType == GameData.Items_Obj.MoonFruit);
            Assert.Equal("2", moonFruit.Quantity.TextMeshProUGUI.text);
            Assert.Equal("Moon fruit", moonFruit.ItemTypeView.Name.TextMeshProUGUI.text);
            Assert.Empty(Errors);
        }

        /// <summary>
        /// An Orangerie built after the first chapter, clicked in the Spire, shows a slot for each
        /// seed and the seeds held. The seed's Plant button, confirmed, plants it; its Harvest button then
        /// gives three for the price.
        /// </summary>
        [Fact]
        public void PlantAndHarvestInTheOrangerie()
        {
            NewGameOnTheMap();
            Run(new CompleteMapCommand());
            SM.Game.ScoreContainer.MagicScore = 100;
            var room = (OrangerieRoom)Build(GameData.Rooms_Obj.Orangerie, 0, 1);
            Assert.Equal(88, SM.Game.ScoreContainer.MagicScore);
            clItemType seed = GameData.Items_Obj.MoonFruit;
            SM.Game.PlayerParty.Inventory.AddItem(seed, 1);
            var form = OpenRoomInTheSpire<UIOrangerieRoom>(GameData.Rooms_Obj.Orangerie);
            Assert.Equal(new[] { seed }, form.Items.ViewsList.Select(view => view.Data.ItemType));
            var slot = (UIOrangerieSlotItem)form.SlotsGroup.ViewsList.Single(view => view.Data.ItemType == seed);
            Assert.Equal("Moon fruit", slot.PlantItemTypeView.Name.TextMeshProUGUI.text);
            Assert.True(slot.PlantButton.Available);
            Assert.False(slot.HarvestButton.Visible);
            Click(slot.PlantButton);
            Assert.Equal("Plant this seed?", ((VALSAFEN.UI.UITextView)GM.UIManager.GetForm<UIPlantItemConfirmationForm>().TitleText).TextMeshProUGUI.text);
            Click(GM.UIManager.GetForm<UIPlantItemConfirmationForm>().ButtonOk);
            Assert.True(Player.RunUntil(() => room.UnlockedItems.Contains(seed) && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 600));
            Assert.Equal(0, Count(seed));

            Assert.True(slot.HarvestButton.Visible && slot.HarvestButton.Available);
            Click(slot.HarvestButton);
            Run();
            Assert.Equal(3, Count(seed));
            Assert.Equal(86, SM.Game.ScoreContainer.MagicScore);
            Assert.Empty(Errors);
        }

        /// <summary>A new game back in the Spire after its first chapter, with magic to spend.</summary>
        private static void AfterTheFirstChapter()
        {
            NewGameOnTheMap();
            Run(new CompleteMapCommand());
            SM.Game.ScoreContainer.MagicScore = 100;
        }

        /// <summary>
        /// In the Scriptorium the first chapter builds, opened from its Spire slot, a character's
        /// add-school button offers every school, each with its name and unlock cost; the one clicked is
        /// learnt with its first spell. The character clicked shows its schools; one clicked is priced, and
        /// the room's button forgets it for that price.
        /// </summary>
        [Fact]
        public void ScriptoriumLearnsAndForgetsASchool()
        {
            AfterTheFirstChapter();
            BaseRoom room = SM.Game.Spire.GetRoom(GameData.Rooms_Obj.Scriptorium);
            Character ch = Party[0];
            var form = OpenRoomInTheSpire<UIScriptoriumRoom>(GameData.Rooms_Obj.Scriptorium);
            var view = (VALSAFEN.UI.UICharacterView)form.CharactersGroup.GetView(ch);
            Click(view.AddSpellSchoolButton);
            var unlock = GM.UIManager.GetForm<VALSAFEN.UI.UIMagicSchoolUnlockForm>();
            Assert.Equal(GameData.SpellClasses, unlock.GroupView.DataList.Select(item => item.SpellClass));
            SpellClass school = GameData.SpellClasses.First(c => !ch.SpellSystem.SpellClasses.Contains(c) && c.StartSpells.Count > 0);
            var schoolItem = (VALSAFEN.UI.UISpellSchoolItemView)unlock.GroupView.ViewsList.First(item => item.Data.SpellClass == school);
            Assert.Equal(TagValues.GetValue(school.Name_TagID), schoolItem.SpellClassView.Name.TextMeshProUGUI.text);
            Assert.Equal(school.StartSpells[0].GetEssenceCost(null).Value.ToString(), schoolItem.SpellClassView.UnlockCostView.ValueText.TextMeshProUGUI.text);
            Click(schoolItem);
            Assert.Null(GM.UIManager.GetForm<VALSAFEN.UI.UIMagicSchoolUnlockForm>());
            Assert.Contains(school, ch.SpellSystem.SpellClasses);
            Assert.Contains(school.StartSpells.First(), ch.SpellSystem.KnownSpells);

            Click(form.CharactersGroup.GetView(ch));
            Assert.Equal(ch.SpellSystem.SpellClasses, form.SchoolItemGroup.DataList.Select(item => item.SpellClass));
            Click(form.SchoolItemGroup.ViewsList.First(item => item.Data.SpellClass == school));
            RoomActionCost cost = room.GetActionCost(GameData.RoomActions_Obj.RemoveMagicSchool);
            Assert.Equal(cost.ScoreCost.ToString(), form.MagicEnergyCost.ValueText.TextMeshProUGUI.text);
            int score = SM.Game.ScoreContainer.MagicScore;
            Click(form.RoomButton);
            Run();
            Assert.DoesNotContain(school, ch.SpellSystem.SpellClasses);
            Assert.Equal(score - cost.ScoreCost, SM.Game.ScoreContainer.MagicScore);
            form.Hide();
        }

        /// <summary>
        /// The Beacon the first chapter builds, opened from its Spire slot, shows the characters and a
        /// recruit; its button takes the recruit, taught its school's start spells, for the price of the call.
        /// </summary>
        [Fact]
        public void BeaconRecruitsAnApprentice()
        {
            AfterTheFirstChapter();
            BaseRoom beacon = SM.Game.Spire.GetRoom(GameData.Rooms_Obj.Beacon);
            int count = SM.Game.Characters.Count;
            var form = OpenRoomInTheSpire<UIBeaconRoom>(GameData.Rooms_Obj.Beacon);
            Assert.Equal(SM.Game.Characters, form.CharactersGroup.ViewsList.Select(view => view.Data));
            RoomActionCost cost = beacon.GetActionCost(count < 3 ? GameData.RoomActions_Obj.AddToDefault : GameData.RoomActions_Obj.CallNew);
            Assert.Equal(cost.ScoreCost.ToString(), form.MagicEnergyCost.ValueText.TextMeshProUGUI.text);
            Character recruit = form.MulliganItemView.Data.Character;
            SpellClass school = form.MulliganItemView.Data.SpellClass;
            int score = SM.Game.ScoreContainer.MagicScore;
            Click(form.RoomButton);
            Run();
            Assert.Equal(count + 1, SM.Game.Characters.Count);
            Assert.Same(recruit, SM.Game.Characters.Last());
            Assert.Equal(school.StartSpells.Count, recruit.SpellSystem.KnownSpells.Count);
            Assert.Equal(new[] { school }, recruit.SpellSystem.SpellClasses);
            Assert.Equal(score - cost.ScoreCost, SM.Game.ScoreContainer.MagicScore);
            Assert.Contains(recruit, form.CharactersGroup.DataList);
            Assert.NotSame(recruit, form.MulliganItemView.Data.Character);
            form.Hide();
        }

        /// <summary>
        /// The Altar the first chapter builds, opened from its Spire slot, lists the characters with
        /// ailments; the one clicked shows its ailments, the ailment clicked its price; Heal, confirmed, heals
        /// it for that price and the healed character leaves the list.
        /// </summary>
        [Fact]
        public void AltarHealsAnAilment()
        {
            AfterTheFirstChapter();
            BaseRoom altar = SM.Game.Spire.GetRoom(GameData.Rooms_Obj.AltarOfRestoration);
            Character ch = Party[0];
            Trait ailment = GameData.Injuries.First();
            ch.TraitSystem.AddTrait(ailment);
            var form = OpenRoomInTheSpire<UIAltarOfRestorationRoom>(GameData.Rooms_Obj.AltarOfRestoration);
            Assert.Equal(new[] { ch }, form.CharactersGroup.DataList);
            Click(form.CharactersGroup.GetView(ch));
            Assert.Equal(ch.TraitSystem.GetAilments(), form.TraitsGroup.DataList);
            Click(form.TraitsGroup.GetView(ailment));
            RoomActionCost cost = altar.GetActionCost(ailment.GetAilmentTraitGroup());
            Assert.Equal(cost.ScoreCost.ToString(), form.MagicEnergyCost.ValueText.TextMeshProUGUI.text);
            int score = SM.Game.ScoreContainer.MagicScore;
            Click(form.HealButton);
            Assert.Equal("Heal this ailment?", ((VALSAFEN.UI.UITextView)GM.UIManager.GetForm<UIHealTraitConfirmationForm>().TitleText).TextMeshProUGUI.text);
            Click(GM.UIManager.GetForm<UIHealTraitConfirmationForm>().ButtonOk);
            Assert.True(Player.RunUntil(() => !ch.TraitSystem.Traits.Contains(ailment) && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 600));
            Assert.Equal(score - cost.ScoreCost, SM.Game.ScoreContainer.MagicScore);
            Assert.Empty(form.CharactersGroup.DataList);
            form.Hide();
        }

        /// <summary>
        /// A Cavern built after the first chapter, opened from its Spire slot, lists the dead; the one
        /// clicked and revived lives again, for the price of the revival, and leaves the list.
        /// </summary>
        [Fact]
        public void CavernRevivesAnApprentice()
        {
            AfterTheFirstChapter();
            BaseRoom cavern = Build(GameData.Rooms_Obj.CavernOfResurrection, 0, 1);
            Character ch = Party[0];
            ch.Death();
            Run();
            Assert.Contains(ch, SM.Game.Dead);
            Assert.DoesNotContain(ch, SM.Game.Characters);
            var form = OpenRoomInTheSpire<UICavernOfResurrectionRoom>(GameData.Rooms_Obj.CavernOfResurrection);
            Assert.Equal(new[] { ch }, form.DeadGroup.ViewsList.Select(view => view.Data));
            Assert.Equal(ch.Name, ((VALSAFEN.UI.UICharacterView)form.DeadGroup.GetView(ch)).Name.TextMeshProUGUI.text);
            RoomActionCost cost = cavern.GetActionCost(GameData.RoomActions_Obj.Revive);
            Assert.False(form.ReviveButton.Available);
            Click(form.DeadGroup.GetView(ch));
            Assert.True(form.ReviveButton.Available);
            Assert.Equal(cost.ScoreCost.ToString(), form.MagicEnergyCost.ValueText.TextMeshProUGUI.text);
            int score = SM.Game.ScoreContainer.MagicScore;
            Click(form.ReviveButton);
            Assert.False(ch.GetIsDead());
            Assert.Contains(ch, SM.Game.Characters);
            Assert.DoesNotContain(ch, SM.Game.Dead);
            Assert.Equal(score - cost.ScoreCost, SM.Game.ScoreContainer.MagicScore);
            Assert.Empty(form.DeadGroup.DataList);
            form.Hide();
        }

        /// <summary>The rooms' commands refuse what cannot be paid or was done already.</summary>
        [Fact]
        public void RoomActionsRefuseWhatCannotBePaidOrIsDone()
        {
            NewGame();
            var orangerie = (OrangerieRoom)Build(GameData.Rooms_Obj.Orangerie);
            Build(GameData.Rooms_Obj.Scriptorium, 2);
            BaseRoom altar = Build(GameData.Rooms_Obj.AltarOfRestoration, 3);
            BaseRoom cavern = Build(GameData.Rooms_Obj.CavernOfResurrection, 4);
            // A room is built once, one to a slot, and only when paid for.
            Assert.False(SM.Game.Spire.CanBuildRoom(GameData.Rooms_Obj.Orangerie, new DoubleInt(5, 0)));
            Assert.False(SM.Game.Spire.CanBuildRoom(GameData.Rooms_Obj.Beacon, new DoubleInt(1, 0)));
            Assert.True(SM.Game.Spire.CanBuildRoom(GameData.Rooms_Obj.Beacon, new DoubleInt(5, 0)));
            SM.Game.ScoreContainer.MagicScore = 0;

            // Nothing is priced for an asset the room does not list.
            Assert.Null(orangerie.GetActionCost(GameData.ComboSpells.First()));
            Assert.False(cavern.GetActionCost(GameData.RoomActions_Obj.Revive).CanPay());
            Assert.False(altar.GetActionCost(GameData.TraitGroups_Obj.Injury).CanPay());
            Assert.False(SM.Game.Spire.CanBuildRoom(GameData.Rooms_Obj.Beacon, new DoubleInt(5, 0)));

            // An ailment the character does not have is not healed; one it has needs the price.
            Character ch = Party[0];
            Trait injury = GameData.Injuries.First();
            RoomActionCost cost = altar.GetActionCost(GameData.TraitGroups_Obj.Injury);
            Assert.False(new HealAilmentCommand(ch, injury, cost).CanExecute());
            ch.TraitSystem.AddTrait(injury);
            Assert.False(new HealAilmentCommand(ch, injury, cost).CanExecute());
            Assert.True(new HealAilmentCommand(ch, injury).CanExecute());

            // A seed is planted once.
            clItemType seed = GameData.Food.First();
            Assert.True(new PlantOrangerieCommand(seed, orangerie).CanExecute());
            orangerie.UnlockedItems.Add(seed);
            Assert.False(new PlantOrangerieCommand(seed, orangerie).CanExecute());
        }

        /// <summary>The campaign form opened by the Spire's entry chamber Map button, after its first frame.</summary>
        private static VALSAFEN.UI.UICampaignForm OpenCampaign()
        {
            Click(GM.UIManager.GetForm<VALSAFEN.UI.UISpireMasterChamberForm>().transform.Find("MapButton"));
            var campaign = GM.UIManager.GetForm<VALSAFEN.UI.UICampaignForm>();
            Assert.True(campaign != null && campaign.Visible);
            Player.Frame();
            return campaign;
        }

        /// <summary>
        /// In the Spire's campaign form the party roster lists the party and the apprentices left in the
        /// Spire; a party member clicked and sent to the Spire leaves the party, and clicked there and added
        /// joins it again, last.
        /// </summary>
        [Fact]
        public void MovesApprenticesBetweenTheSpireAndTheParty()
        {
            NewGameOnTheMap();
            Run(new CompleteMapCommand());
            var roster = OpenCampaign().GetComponentInChildren<UIPartyManagmentController>();
            Character a = Party[0];
            Assert.Equal(Party, roster.PartyCharactersGroup.DataList);
            Assert.Empty(roster.SpireCharactersGroup.DataList);

            Click(roster.PartyCharactersGroup.GetView(a));
            Assert.True(roster.RemoveFromPartyButton.Visible);
            Assert.False(roster.AddToPartyButton.Visible);
            Click(roster.RemoveFromPartyButton);
            Assert.DoesNotContain(a, SM.Game.PlayerParty.Members);
            Assert.Contains(a, SM.Game.Characters);
            Assert.Equal(new[] { a }, roster.SpireCharactersGroup.DataList);
            Assert.Equal(Party, roster.PartyCharactersGroup.DataList);

            Click(roster.SpireCharactersGroup.GetView(a));
            Assert.True(roster.AddToPartyButton.Visible);
            Click(roster.AddToPartyButton);
            Assert.Same(a, SM.Game.PlayerParty.Members.Last());
            Assert.Empty(roster.SpireCharactersGroup.DataList);
            Assert.Empty(Errors);
        }

        /// <summary>
        /// With five in the party, an apprentice double-clicked in the Spire's roster stays in the Spire, as the
        /// disabled Add button keeps it: the party holds at most five.
        /// </summary>
        [Fact]
        public void ADoubleClickedApprenticeDoesNotJoinAFullParty()
        {
            NewGameOnTheMap();
            Run(new CompleteMapCommand());
            // Apprentices recruited meanwhile: the party filled to five, one more left in the Spire.
            while (Party.Count < 5)
            {
                var member = CharacterGenerator.GenerateCharacter();
                SM.Game.Characters.Add(member);
                SM.Game.PlayerParty.AddMember(member);
            }
            var spare = CharacterGenerator.GenerateCharacter();
            SM.Game.Characters.Add(spare);
            var roster = OpenCampaign().GetComponentInChildren<UIPartyManagmentController>();
            Assert.Equal(new[] { spare }, roster.SpireCharactersGroup.DataList);

            Click(roster.SpireCharactersGroup.GetView(spare));
            Click(roster.SpireCharactersGroup.GetView(spare));
            // The clicks' batch ends 300 ms after the last one.
            Player.Frame(0.5f);
            Player.Frame();
            Assert.Equal(5, SM.Game.PlayerParty.Members.Count);
            Assert.DoesNotContain(spare, SM.Game.PlayerParty.Members);
            Assert.Empty(Errors);
        }

        /// <summary>
        /// On the map, the party view's swap mode shows each pointman's swap button; the first two
        /// clicked swap their places in the party, and the pointmen follow the new order.
        /// </summary>
        [Fact]
        public void PointmenSwapPlacesInSwapMode()
        {
            NewGameOnTheMap();
            Run();
            var pointmen = GM.UIManager.GetForm<VALSAFEN.UI.UIGameCoreForm>().PartyView.GetComponent<UIPointMenController>();
            Character a = Party[0], b = Party[1];
            Click(pointmen.SwapModeButton);
            var viewA = (VALSAFEN.UI.UICharacterView)pointmen.PointmenCharactersGroup.GetView(a);
            var viewB = (VALSAFEN.UI.UICharacterView)pointmen.PointmenCharactersGroup.GetView(b);
            Assert.True(viewA.SwapButton.Visible);
            Click(viewA.SwapButton);
            Click(viewB.SwapButton);
            Assert.Same(b, SM.Game.PlayerParty.Members[0]);
            Assert.Same(a, SM.Game.PlayerParty.Members[1]);
            Assert.Equal(Party.Take(3).ToList(), pointmen.PointmenCharactersGroup.DataList);
            Assert.Empty(Errors);
        }

        /// <summary>
        /// Back in the Spire after the first chapter, the entry chamber's Conversations button lists the
        /// conversations that chapter unlocks; one clicked opens in the card panel, with paging to the next.
        /// </summary>
        [Fact]
        public void ConversationsOpenWithTheirChapter()
        {
            NewGameOnTheMap();
            Run(new CompleteMapCommand());
            Click(GM.UIManager.GetForm<VALSAFEN.UI.UISpireMasterChamberForm>().transform.Find("ConversationsButton"));
            var form = GM.UIManager.GetForm<VALSAFEN.UI.UISpireConversationsForm>();
            Assert.True(form != null && form.Visible);
            var cards = form.GroupView.DataList;
            Assert.All(cards, card => Assert.Same(GameData.CampaignMaps_Obj.Chapter1, card.SpireConversation.UnlockingChapter));
            Assert.Equal(3, cards.Count);

            var first = cards[0];
            Assert.True(first.Discovered);
            Click(form.GroupView.GetView(first));
            Assert.Same(first, form.ItemView.Data);
            Assert.Equal("Who are you?", form.ItemView.Name.TextMeshProUGUI.text);
            Assert.True(form.ItemPanel.activeSelf);
            Assert.False(form.GroupView.Visible);
            Assert.True(first.IsShown);
            Click(form.ForwardButton);
            Assert.Same(cards[1], form.ItemView.Data);
            Click(form.ToListButton);
            Assert.True(form.GroupView.Visible);
            Assert.False(form.ItemPanel.activeSelf);
            Assert.Empty(Errors);
        }

        /// <summary>
        /// The campaign form holds a view of each campaign lore, bound by its name; one clicked opens
        /// the lore form with that lore.
        /// </summary>
        [Fact]
        public void CampaignLoreOpensFromTheCampaign()
        {
            NewGameOnTheMap();
            Run(new CompleteMapCommand());
            var views = OpenCampaign().GetComponentsInChildren<UICampaignLoreView>();
            Assert.Equal(GameData.CampaignLoreObjects, views.Select(view => view.Data));
            var spire = views.Single(view => view.Data == GameData.CampaignLoreObjects_Obj.Spire);
            Click(spire);
            var form = GM.UIManager.GetForm<UICampaignLoreForm>();
            Assert.True(form != null && form.Visible);
            Assert.Same(GameData.CampaignLoreObjects_Obj.Spire, form.CampaignLoreView.Data);
            Assert.All(views, view => { Click(view); Assert.NotEmpty(form.CampaignLoreView.Description.TextMeshProUGUI.text); });
            Assert.Empty(Errors);
        }

        /// <summary>
        /// A new game from the roster (its fire, frost and damage apprentices) whose earlier chapters end by the terminal's
        /// FinishMap; the campaign form then starts this chapter by clicks, and its intro is closed (Escape).
        /// </summary>
        internal static void StartChapter(int number)
        {
            BackToTheMenu();
            ShellTests.StartNewGame();
            var chapters = new[] { GameData.CampaignMaps_Obj.Chapter1, GameData.CampaignMaps_Obj.Chapter2, GameData.CampaignMaps_Obj.Chapter3, GameData.CampaignMaps_Obj.Chapter4 };
            foreach (var next in chapters.Skip(1).Take(number - 1))
            {
                CommandTerminal.Terminal.Shell.RunCommand("FinishMap");
                Run();
                StartFromTheCampaign(next);
            }
            Assert.Same(chapters[number - 1], SM.Game.Map.Settings.CampaignMap);
        }

        /// <summary>In the Spire, the campaign form starts this chapter by clicks, and its intro is closed (Escape).</summary>
        internal static void StartFromTheCampaign(CampaignMap chapter)
        {
            var campaign = OpenCampaign();
            Click(campaign.CampaignMapGroup.GetView(chapter));
            Click(campaign.StartMapButton);
            OnTheNewMap();
        }

        /// <summary>The chapter the campaign form started, on its map in the player's turn once its intro is closed (Escape).</summary>
        private static void OnTheNewMap()
        {
            Assert.True(Player.RunUntil(() =>
            {
                if (GM.UIManager.GetForm<UIChapterIntroForm>()?.Visible == true)
                    Escape();
                return GM.IsMapActive() && Idle();
            }, 600), SM.GameLogic.CurrentState + " " + string.Join("\n", Errors.Distinct().Take(5)));
        }

        /// <summary>
        /// The third chapter ended (the terminal's FinishMap) leads to the Spire rebuilt with the earlier chapters' rooms
        /// and the Orangerie this chapter adds (CampaignProgressManager.BuildingsAfterC3).
        /// </summary>
        [Fact]
        public void TheThirdChapterEndedAddsTheOrangerie()
        {
            StartChapter(3);
            CommandTerminal.Terminal.Shell.RunCommand("FinishMap");
            Run();
            Assert.IsType<CampaignState>(SM.GameLogic.CurrentState);
            Assert.True(GameData.Rooms_Obj.CavernOfResurrection.IsBuilt());
            Assert.True(GameData.Rooms_Obj.Orangerie.IsBuilt());
            Assert.Equal(new DoubleInt(-1, 1), SM.Game.Spire.GetRoom(GameData.Rooms_Obj.Orangerie).Coordinate);
            Assert.Empty(Errors);
        }

        /// <summary>
        /// Chapter 3, started from the campaign form. On its map the party walks to the wildlings' leader, whose
        /// story completes CaptiveWind and places the spreaders' hive; SpreadersThreat counts only there. The hive's
        /// "Blackzone." places the weeper, Curse's place: it counts only once the weeper's battle is won by clicks (it
        /// reacts to Frost). The curse's reward, the weeper's ending, places the cairn; walking onto it ends the chapter.
        /// </summary>
        [Fact]
        public void TheThirdChapterIsPlayedToItsCairnByWalkingAndClicking()
        {
            StartChapter(3);
            QuestGoal Quest(QuestStage stage) => SM.Game.Quests.Concat(SM.Game.CompletedQuests).Single(q => q.Stage == stage);
            var captiveWind = ReadNewQuest(GameData.QuestStages_Obj.CaptiveWind);
            GoTo(GameData.InterestPointTypes_Obj.C3_WildlingVillage_Leader);
            Assert.DoesNotContain(captiveWind, SM.Game.CompletedQuests);
            Assert.DoesNotContain(SM.Game.Map.Locations, l => l.Type == GameData.InterestPointTypes_Obj.C3_Spreader_Hive);
            Accept();
            PlayStoryForm();
            Assert.Contains(captiveWind, SM.Game.CompletedQuests);
            var threat = Quest(GameData.QuestStages_Obj.SpreadersThreat);
            Assert.False(threat.CheckCanComplete());
            GoTo(GameData.InterestPointTypes_Obj.C3_Spreader_Hive);
            Assert.False(threat.CheckCanComplete());
            Accept();
            PlayStoryForm("Blackzone.");
            Assert.Contains(threat, SM.Game.CompletedQuests);
            var curse = Quest(GameData.QuestStages_Obj.Curse);
            Assert.False(curse.CheckCanComplete());
            GoTo(GameData.LocationTypes_Obj.Weeper);
            Assert.True(Player.RunUntil(BattleIdle, 1200), SM.GameLogic.CurrentState + " " + string.Join("\n", Errors.Distinct().Take(5)));
            Assert.False(curse.CheckCanComplete());
            WinByTokens(GameData.ConditionTokens_Obj.Frost);
            Assert.DoesNotContain(SM.Game.Map.Locations, l => l.Type == GameData.InterestPointTypes_Obj.ExitCairn);
            PlayStoryForm();
            Assert.Contains(curse, SM.Game.CompletedQuests);
            GoTo(GameData.InterestPointTypes_Obj.ExitCairn);
            Accept();
            Assert.True(Player.RunUntil(() => SM.GameLogic.CurrentState is CampaignState, 600), string.Join("\n", Errors.Distinct().Take(5)));
            Assert.True(SM.Game.Campaign.IsComplete(GameData.CampaignMaps_Obj.Chapter3));
        }

        /// <summary>
        /// Chapter 2 played to its end: the campaign form starts it with the Broodmother quest, which cannot complete
        /// before the maze's shrine is reached. The party walks hex by hex to each story's place and plays it through the
        /// story form: the alchemist gives his quest; the wounded scavenger; the agitated weaver's Help places the
        /// scavengers' cages; the scavenger's Help places the agitated weavers' spot; the shrine's artefact finishes the
        /// alchemist's quest, whose maze burner the Potion spends to burn the weaver forest, and places the Broodmother's
        /// entrance and the cairn. The quest then completes from its notice, and the party walks onto the cairn, which
        /// ends the chapter.
        /// </summary>
        [Fact]
        public void TheSecondChapterIsPlayedToItsEnd()
        {
            StartChapter(2);
            var map = SM.Game.Map;
            var quest = SM.Game.Quests.Single(q => q.Stage == GameData.QuestStages_Obj.Broodmother);
            Assert.Same(quest, GM.UIManager.GetForm<UINewQuestNotification>().QuestGoalView.Data);
            Assert.False(quest.CheckCanComplete());
            HexCoord Place(clLocationType type) => map.Locations.Single(l => l.Type == type).Coord;
            void Meet(clLocationType type, BaseStoryLine next)
            {
                GoTo(type);
                Accept();
                PlayStoryForm(next: next);
            }

            Meet(GameData.InterestPointTypes_Obj.C2_AlchemistHut, null);
            var alchemist = ReadNewQuest(GameData.QuestStages_Obj.AlchemistMazeburner_Quest);
            Meet(GameData.InterestPointTypes_Obj.C2_ScavengerTrail_WoundedScavenger, GameData.ActionLines_Obj.WoundedScavenger_Kill);
            Meet(GameData.InterestPointTypes_Obj.C2_WeaverCamp_AgitatedWeaver, GameData.ActionLines_Obj.AgitatedWeaver_Help);
            Place(GameData.InterestPointTypes_Obj.C2_ScavengerCamp_Cages);
            Meet(GameData.InterestPointTypes_Obj.C2_ScavengerCamp_Scavenger, GameData.ActionLines_Obj.ScavengerKidnapper_Help);
            Place(GameData.LocationTypes_Obj.C2_AgitatedWeaversSpot);
            Assert.False(quest.CheckCanComplete());
            Meet(GameData.InterestPointTypes_Obj.C2_Maze_Shrine, GameData.ActionLines_Obj.MazeArtefactPicked_Potion);
            Assert.Contains(alchemist, SM.Game.CompletedQuests);
            Assert.Equal(0, Count(GameData.Items_Obj.MazeBurner));
            Assert.Equal(1, Count(GameData.Items_Obj.ArachnidOfResurrection));
            Assert.Same(GameData.Biomes_Obj.VillageBurned, map.GetCoordData(Place(GameData.InterestPointTypes_Obj.C2_WeaverCamp_AgitatedWeaver_NoInteraction)).BiomeType);
            Place(GameData.InterestPointTypes_Obj.C2_Maze_BroodmotherEntrance);
            UIQuestCanCompleteNotification notice = null;
            Assert.True(Player.RunUntil(() => (notice = GM.UIManager.GetForm<UIQuestCanCompleteNotification>())?.Visible == true, 120));
            Assert.Same(quest, notice.QuestGoalView.Data);
            Assert.NotEmpty(notice.QuestGoalView.Name.TextMeshProUGUI.text);
            Assert.NotEmpty(notice.QuestGoalView.Description.TextMeshProUGUI.text);
            Click(notice.CompleteButton);
            Assert.False(notice.Visible);
            Assert.Contains(quest, SM.Game.CompletedQuests);

            GoTo(GameData.InterestPointTypes_Obj.ExitCairn);
            Accept();
            Assert.True(Player.RunUntil(() => SM.GameLogic.CurrentState is CampaignState, 600), string.Join("\n", Errors.Distinct().Take(5)));
            Assert.True(SM.Game.Campaign.IsComplete(GameData.CampaignMaps_Obj.Chapter2));
            Assert.Empty(Errors);
        }

        /// <summary>
        /// Chapter 4 played to its end, started from the campaign form: the barrier's examine hex tells
        /// BarrierDebate; the Monolith's offer deactivates it; the caged mage's guarded place, won by clicked Frost spells
        /// (its drowner dies of them), plays SwampCage. The first monolith root's win tells MonolithDestroyed, which gives
        /// SecondMonolith; the second root's win counts for it and tells BarrierOff, which finishes it and takes the barrier
        /// down. The swamp beast's win counts for WeightlessStone, whose reward places the cairn (CairnC4) and plays
        /// SwampBeastDestroyed; the cairn's offer ends the chapter.
        /// </summary>
        [Fact]
        public void TheFourthChapterIsPlayedToItsEndByWalkingAndClicking()
        {
            StartChapter(4);
            var stone = ReadNewQuest(GameData.QuestStages_Obj.WeightlessStone);
            Go((1, 1));
            Assert.Same(GameData.Stories_Obj.BarrierDebate_Story, PlayStoryForm());
            Go((2, 1));
            Accept();
            Assert.True(Player.RunUntil(() => Idle() && MapUtils.CoordData(new HexCoord(2, 1)).Location.Type == GameData.InterestPointTypes_Obj.Monolith_Deactivated, 600));
            GoTo(GameData.LocationTypes_Obj.Swamp_CaptiveMage_EncounterLocation);
            WinByTokens(GameData.ConditionTokens_Obj.Frost);
            Assert.Same(GameData.Stories_Obj.SwampCage_Story, PlayStoryForm("Revenge."));
            Go((4, 2), (3, 3));
            WinByTokens(GameData.ConditionTokens_Obj.Frost);
            Assert.Same(GameData.Stories_Obj.MonolithDestroyed_Story, PlayStoryForm());
            var monolith = ReadNewQuest(GameData.QuestStages_Obj.SecondMonolith);
            Go((3, 2), (3, 1));
            Assert.False(SM.Game.Map.IsAccessible(new HexCoord(2, 0)));
            Go((3, 0));
            WinByTokens(GameData.ConditionTokens_Obj.Frost);
            Assert.Same(GameData.Stories_Obj.BarrierOff_Story, PlayStoryForm());
            Assert.Contains(monolith, SM.Game.CompletedQuests);
            Assert.True(SM.Game.Map.IsAccessible(new HexCoord(2, 0)));
            Assert.False(stone.CheckCanComplete());
            GoTo(GameData.LocationTypes_Obj.SwampBeast_EncounterLocation);
            WinByTokens(GameData.ConditionTokens_Obj.Frost);
            Assert.Same(GameData.Stories_Obj.SwampBeastDestroyed_Story, PlayStoryForm());
            Assert.Contains(stone, SM.Game.CompletedQuests);
            GoTo(GameData.InterestPointTypes_Obj.ExitCairn);
            Accept();
            Assert.True(Player.RunUntil(() => SM.GameLogic.CurrentState is CampaignState, 1200), string.Join("\n", Errors.Distinct().Take(5)));
            Assert.True(SM.Game.Campaign.IsComplete(GameData.CampaignMaps_Obj.Chapter4));
        }
    }
}
