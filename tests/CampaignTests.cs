using System;
using System.Collections.Generic;
using System.Linq;
using Cards;
using LogicEngine;
using VALSAFEN;
using Xunit;
using Player = UnityEngine.StandIn.Player;

namespace GameTests
{
    /// <summary>
    /// The campaign and the Spire (jobs B1-B15): each test makes the calls the job's screen
    /// handler makes and checks the game state.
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

        private static void Run(params ICommand[] commands)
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

        [Fact]
        public void B2_FinishAChapterAndReturnToTheSpire()
        {
            NewGameOnTheMap();
            // CheatManager.FinishMap
            Run(new CompleteMapCommand());
            Assert.True(SM.Game.Campaign.IsComplete(GameData.CampaignMaps_Obj.Chapter1));
            Assert.IsType<CampaignState>(SM.GameLogic.CurrentState);
            Assert.Null(SM.Game.Map);
            Assert.Contains(GameData.CampaignMaps_Obj.Chapter2, SM.Game.Campaign.GetAvailableMaps);
            // CampaignProgressManager.OnCompleteMap builds the first chapter's rooms.
            foreach (RoomType room in new[] { GameData.Rooms_Obj.AltarOfRestoration, GameData.Rooms_Obj.Scriptorium,
                         GameData.Rooms_Obj.LivingQuarters, GameData.Rooms_Obj.Beacon })
                Assert.True(room.IsBuilt(), room.EditorObjectName);
        }

        /// <summary>
        /// MainLogic.StartGame starts the first available chapter with the call UIChapterForm.StartMap
        /// makes; the player closes the chapter intro.
        /// </summary>
        /// <summary>
        /// Back in the Spire, the entry chamber's Map button opens the campaign form with the party and the
        /// chapters; a click on the next chapter shows it in its chapter form. An ailment added there
        /// (terminal AddInjury) shows its notice, and the queue goes on.
        /// </summary>
        [Fact]
        public void B1_TheSpiresMapButtonOpensTheCampaign_AndAnAilmentShowsItsNotice()
        {
            NewGameOnTheMap();
            Run(new CompleteMapCommand());
            var chamber = GM.UIManager.GetForm<VALSAFEN.UI.UISpireMasterChamberForm>();
            Assert.True(chamber.Visible);
            chamber.transform.Find("MapButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            var campaign = GM.UIManager.GetForm<VALSAFEN.UI.UICampaignForm>();
            Assert.True(campaign != null && campaign.Visible, string.Join("\n", Errors.Distinct().Take(5)));
            Assert.Equal(Party, campaign.PartyView.CharactersGroup.ViewsList.Select(view => view.Data));
            var chapter2 = campaign.CampaignMapGroup.GetView(GameData.CampaignMaps_Obj.Chapter2);
            Assert.True(chapter2.Visible);
            Assert.False(campaign.CampaignMapGroup.GetView(GameData.CampaignMaps_Obj.Chapter3).Visible);
            chapter2.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Same(GameData.CampaignMaps_Obj.Chapter2, GM.UIManager.GetForm<UIChapterForm>().CampaignMapView.Data);
            GM.UIManager.HideActiveForm();

            CommandTerminal.Terminal.Shell.RunCommand("AddInjury injury6permanent");
            Assert.Null(CommandTerminal.Terminal.Shell.IssuedErrorMessage);
            Run();
            var notice = GM.UIManager.GetForm<UINewInjuryNotification>();
            Assert.True(notice != null && notice.Visible, string.Join("\n", Errors.Distinct().Take(5)));
            Assert.Contains(notice.CharacterView.Data, Party);
            Assert.Empty(Errors);
        }

        [Fact]
        public void B1_StartTheFirstChapter()
        {
            NewGameOnTheMap();
            Run();
            Assert.Same(GameData.CampaignMaps_Obj.Chapter1, SM.Game.Map.Settings.CampaignMap);
            Assert.False(SM.Game.Campaign.IsComplete(GameData.CampaignMaps_Obj.Chapter1));
            Assert.False(GM.UIManager.GetForm<UIChapterIntroForm>()?.Visible ?? false);
        }

        [Fact]
        public void B3_BuildARoomPayingItsCost()
        {
            NewGame(30);
            // A new Spire has its Portal on the ground floor.
            Assert.True(GameData.Rooms_Obj.Portal.IsBuilt());
            RoomType beacon = GameData.Rooms_Obj.Beacon;
            int cost = SM.Game.Spire.GetRoomCost(beacon, new DoubleInt(0, 1));
            Assert.Equal(beacon.RoomCost + 2, cost);
            BaseRoom room = Build(beacon, 0, 1);
            Assert.NotNull(room);
            Assert.True(beacon.IsBuilt());
            Assert.Equal(30 - cost, SM.Game.ScoreContainer.MagicScore);
            // Built once, one room a slot, and only what can be paid.
            Assert.False(SM.Game.Spire.CanBuildRoom(beacon, new DoubleInt(1, 1)));
            Assert.False(SM.Game.Spire.CanBuildRoom(GameData.Rooms_Obj.Orangerie, new DoubleInt(0, 1)));
            Assert.False(SM.Game.Spire.CanBuildRoom(GameData.Rooms_Obj.Orangerie, new DoubleInt(0, 5)));
            Assert.IsType<OrangerieRoom>(Build(GameData.Rooms_Obj.Orangerie, 1, 0));
            Assert.IsType<MagicStudyRoom>(SM.Game.Spire.CreateRoom(GameData.Rooms_Obj.Scriptorium, new DoubleInt(0, 2)));
        }

        /// <summary>Every room UISpireForm lets the player build opens a form.</summary>
        [Fact]
        public void B4_EveryBuildableRoomOpensAForm()
        {
            NewGame();
            GM.UIManager.CreateForm<UISpireForm>().Hide();
            Assert.Equal(6, UISpireForm._allowedRooms.Count);
            foreach (RoomType type in UISpireForm._allowedRooms)
                Assert.True(UISpireForm.RoomFormsDict.ContainsKey(type), type.EditorObjectName);
        }

        /// <summary>UISpireForm.OpenRoom on the living quarters the first chapter builds.</summary>
        [Fact]
        public void B11_LivingQuartersShowsEveryCharacterAndTheInventory()
        {
            NewGame();
            Build(GameData.Rooms_Obj.LivingQuarters);
            SM.Game.PlayerParty.Inventory.AddItem(GameData.Items_Obj.MoonFruit, 1);
            var form = (UIBarracksRoom)GM.UIManager.CreateForm(UISpireForm.RoomFormsDict[GameData.Rooms_Obj.LivingQuarters]);
            form.Show();
            Assert.Equal(SM.Game.Characters, form.CharactersGroup.DataList);
            Assert.Same(SM.Game.PlayerParty.Inventory, form.InventoryView.Data);
            Assert.Equal(SM.Game.PlayerParty.Inventory.Items, form.InventoryView.ItemsGroup.DataList);
            form.Hide();
        }

        /// <summary>UISpireForm.OpenRoom on the Orangerie; the player plants a seed in a slot of the form and harvests it.</summary>
        [Fact]
        public void B5_B6_PlantAndHarvestInTheOrangerie()
        {
            NewGame();
            var room = (OrangerieRoom)Build(GameData.Rooms_Obj.Orangerie);
            var form = (UIOrangerieRoom)GM.UIManager.CreateForm(UISpireForm.RoomFormsDict[GameData.Rooms_Obj.Orangerie]);
            form.Show();
            OrangerieSlot slot = form.SlotsGroup.DataList.First(s => s.ItemType != null);
            clItemType seed = slot.ItemType;
            Assert.False(slot.CanPlant());
            SM.Game.PlayerParty.Inventory.AddItem(seed, 1);
            int held = Count(seed);
            Assert.True(slot.CanPlant());
            Run(new PlantOrangerieCommand(seed, room));
            Assert.True(slot.IsPlanted());
            Assert.Equal(held - 1, Count(seed));

            int score = SM.Game.ScoreContainer.MagicScore;
            Assert.True(slot.CanHarvest());
            Run(new HarvestOrangerieCommand(seed, room));
            Assert.Equal(held - 1 + 3, Count(seed));
            Assert.Equal(score - 2, SM.Game.ScoreContainer.MagicScore);
            form.Hide();
        }

        [Fact]
        public void B7_ScriptoriumLearnsAndForgetsASchool()
        {
            NewGame();
            var room = Build(GameData.Rooms_Obj.Scriptorium);
            Character ch = Party[0];
            // UIMagicSchoolUnlockForm.UnlockSpellSchool
            SpellClass school = GameData.SpellClasses.First(c => !ch.SpellSystem.SpellClasses.Contains(c) && c.StartSpells.Count > 0);
            Assert.True(ch.UnlockSpell(school.StartSpells.First()));
            ch.SpellSystem.AddSpellClass(school);
            Assert.Contains(school, ch.SpellSystem.SpellClasses);
            Assert.Contains(school.StartSpells.First(), ch.SpellSystem.KnownSpells);

            // UIScriptoriumRoom.ShowSchool / ForgetSchool
            RoomActionCost cost = room.GetActionCost(GameData.RoomActions_Obj.RemoveMagicSchool);
            Assert.True(cost.CanPay());
            int score = SM.Game.ScoreContainer.MagicScore;
            ch.SpellSystem.RemoveSpellClass(school);
            Run(new ChangeMagicScoreCommand(-cost.ScoreCost, SM.Game.ScoreContainer, school));
            Assert.DoesNotContain(school, ch.SpellSystem.SpellClasses);
            Assert.Equal(score - cost.ScoreCost, SM.Game.ScoreContainer.MagicScore);
        }

        [Fact]
        public void B8_BeaconRecruitsAnApprentice()
        {
            NewGame();
            BaseRoom beacon = Build(GameData.Rooms_Obj.Beacon);
            int count = SM.Game.Characters.Count;
            // UIBeaconRoom.UpdateCost and OnRoomButtonClick
            RoomActionCost cost = beacon.GetActionCost(count < 3 ? GameData.RoomActions_Obj.AddToDefault : GameData.RoomActions_Obj.CallNew);
            Assert.True(cost.CanPay());
            SpellClass school = GameData.SpellClasses_Obj.FireClass;
            Character recruit = CharacterGenerator.GenerateCharacter(GameData.NewCharacters_Obj.DefaultCharacter);
            recruit.SpellSystem.SpellClasses.Clear();
            recruit.SpellSystem.KnownSpells.Clear();
            foreach (var spell in school.StartSpells)
                recruit.SpellSystem.AddSpell(spell);
            int score = SM.Game.ScoreContainer.MagicScore;
            SM.Game.Characters.Add(recruit);
            Run(new ChangeMagicScoreCommand(-cost.ScoreCost, SM.Game.ScoreContainer, beacon));
            Assert.Equal(count + 1, SM.Game.Characters.Count);
            Assert.Equal(school.StartSpells.Count, recruit.SpellSystem.KnownSpells.Count);
            Assert.Equal(new[] { school }, recruit.SpellSystem.SpellClasses);
            Assert.Equal(score - cost.ScoreCost, SM.Game.ScoreContainer.MagicScore);
        }

        [Fact]
        public void B9_AltarHealsAnAilment()
        {
            NewGame();
            BaseRoom altar = Build(GameData.Rooms_Obj.AltarOfRestoration);
            Character ch = Party[0];
            Trait ailment = GameData.Injuries.First();
            ch.TraitSystem.AddTrait(ailment);
            // UIAltarOfRestorationRoom: the characters with ailments, OnTraitClick, HealAilment
            Assert.Contains(ch, SM.Game.Characters.FindAll(c => c.TraitSystem.GetAilments().Count > 0));
            Assert.Contains(ailment, ch.TraitSystem.GetAilments());
            RoomActionCost cost = altar.GetActionCost(ailment.GetAilmentTraitGroup());
            Assert.True(cost.CanPay());
            int score = SM.Game.ScoreContainer.MagicScore;
            Run(new HealAilmentCommand(ch, ailment, cost));
            Assert.DoesNotContain(ailment, ch.TraitSystem.Traits);
            Assert.Equal(score - cost.ScoreCost, SM.Game.ScoreContainer.MagicScore);
        }

        [Fact]
        public void B10_CavernRevivesAnApprentice()
        {
            NewGame();
            BaseRoom cavern = Build(GameData.Rooms_Obj.CavernOfResurrection);
            Character ch = Party[0];
            ch.Death();
            Run();
            Assert.Contains(ch, SM.Game.Dead);
            Assert.DoesNotContain(ch, SM.Game.Characters);
            // UICavernOfResurrectionRoom.SelectDead and DoRevive
            RoomActionCost cost = cavern.GetActionCost(GameData.RoomActions_Obj.Revive);
            Assert.True(cost.CanPay());
            int score = SM.Game.ScoreContainer.MagicScore;
            cost.Pay();
            ch.Revive();
            Assert.False(ch.GetIsDead());
            Assert.Contains(ch, SM.Game.Characters);
            Assert.DoesNotContain(ch, SM.Game.Dead);
            Assert.Equal(score - cost.ScoreCost, SM.Game.ScoreContainer.MagicScore);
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

        [Fact]
        public void B13_MovesApprenticesBetweenTheSpireAndTheParty()
        {
            NewGame();
            Character a = Party[0], b = Party[1];
            // UIPartyManagmentController.TransferToSpire / TransferToParty
            SM.Game.PlayerParty.RemoveMember(a);
            Assert.DoesNotContain(a, SM.Game.PlayerParty.Members);
            Assert.Contains(a, SM.Game.Characters);
            SM.Game.PlayerParty.AddMember(a);
            Assert.Contains(a, SM.Game.PlayerParty.Members);
            // UIPointMenController.OnSwapCharacters
            int ia = SM.Game.PlayerParty.Members.IndexOf(a), ib = SM.Game.PlayerParty.Members.IndexOf(b);
            SM.Game.PlayerParty.Members.Swap(a, b);
            Assert.Same(a, SM.Game.PlayerParty.Members[ib]);
            Assert.Same(b, SM.Game.PlayerParty.Members[ia]);
        }

        [Fact]
        public void B14_ConversationsOpenWithTheirChapter()
        {
            NewGame();
            Func<List<SpireConversationDiscoveryCard>> cards = () => GM.DiscoveryManager.GetCardsByCategory(EDiscoveryCategory.SPIRE_CONVERSATIONS)
                .Cast<SpireConversationDiscoveryCard>()
                .Where(x => x.SpireConversation.UnlockingChapter != null && SM.Game.Campaign.CompletedMaps.Contains(x.SpireConversation.UnlockingChapter)).ToList();
            Assert.Empty(cards());
            SM.Game.Campaign.CompletedMap(GameData.CampaignMaps_Obj.Chapter1);
            Assert.NotEmpty(cards());
        }

        [Fact]
        public void B15_CampaignLoreIsFoundByName()
        {
            GameBoot.Ensure();
            Assert.NotEmpty(GameData.CampaignLoreObjects);
            foreach (CampaignLore lore in GameData.CampaignLoreObjects)
                Assert.Same(lore, GameData.CampaignLoreObjects.Find(l => l.EditorObjectName == lore.EditorObjectName));
        }
    }
}
