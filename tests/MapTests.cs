using System.Linq;
using Cards;
using LogicEngine;
using Player = UnityEngine.StandIn.Player;
using VALSAFEN;
using Xunit;
using static GameTests.GameBoot;

namespace GameTests
{
    /// <summary>
    /// The campaign map's features, through the calls the map's handlers make. Releasing C (which hides
    /// the danger areas) reaches PartyMapObject.HideArea, whose body is empty: it has nothing to check.
    /// </summary>
    public class MapTests
    {
        /// <summary>The map screen (UIGameCoreForm).</summary>
        static VALSAFEN.UI.UIGameCoreForm Core => GM.UIManager.GetForm<VALSAFEN.UI.UIGameCoreForm>();

        static int Explored() => SM.Game.Map.Coords.Count(c => SM.Game.Map.GetCoordData(c).Visibility == eVisibility.Explored);

        /// <summary>A new game generates the first chapter's map (its editor map) with locations, creatures and fog, and shows it, markers in the view's areas.</summary>
        [Fact]
        public void TheChapterMapIsGeneratedWithAreasLocationsCreaturesAndFog()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var map = SM.Game.Map;
            Assert.NotEmpty(map.Coords);
            Assert.NotEmpty(map.Locations);
            Assert.NotEmpty(map.AIParties.OfType<CreatureParty>());
            Assert.Contains(map.Coords, c => map.GetCoordData(c).Visibility == eVisibility.Hidden);
            Assert.True(Explored() > 0);
            var party = map.PlayerParties.Single();
            Assert.Equal(eVisibility.Explored, map.GetCoordData(party.Coord).Visibility);
            // The party markers are placed in the map view's areas (an editor map has no generated Areas).
            var marker = GM.PartyManager.GetPartyData(party).PartyMapObject;
            Assert.Contains(GM.MapManager.MapAreas, area => area.Objects.Contains(marker.gameObject));
            var creatures = map.AIParties.OfType<CreatureParty>().First();
            Assert.Contains(GM.MapManager.MapAreas, area => area.Objects.Contains(GM.PartyManager.GetPartyData(creatures).PartyMapObject.gameObject));
            Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<VALSAFEN.Map.MapLocationObject>());
            ShellTests.BackToMainMenu();
        }

        /// <summary>
        /// A left click on the party's hex selects it (EventManager.OnMapCoordLeftClick, as MapManager.TryMapClick
        /// raises it), the party view's button opens its info; a click on a neighbour moves the party one step, spends
        /// move points (the party view shows them) and reveals hexes.
        /// </summary>
        [Fact]
        public void ClickingThePartyThenAHexMovesItSpendingMovePointsAndRevealing()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var map = SM.Game.Map;
            var party = (MovingParty)map.PlayerParties.Single();

            GM.EventManager.OnMapCoordLeftClick(party.Coord);
            Assert.Same(party, GM.PlayerPartyManager.SelectedParty);
            // The map screen's party view opens the party's info.
            Click(Core.PartyView, "PartyInfoButton");
            var info = GM.UIManager.GetForm<UIPartyInfoForm>();
            Assert.True(info.Visible);
            Assert.Same(party, info.PartyView.Data);
            Assert.Equal(party.Members.Count, info.PartyView.CharactersGroup.ViewsList.Count);
            var item = (VALSAFEN.UI.UIItemView)info.PartyView.InventoryView.ItemsGroup.ViewsList.First();
            Assert.Equal(TagValues.GetValue(item.Data.ItemType.Name_TagID), item.ItemTypeView.Name.TextMeshProUGUI.text);
            info.Hide();

            var start = party.Coord;
            var target = start.Neighbors().First(c => map.IsAccessible(c) && map.GetCoordData(c)?.Location == null
                && !map.AIParties.Any(p => p.Coord == c));
            int points = party.MovePointsLeft;
            int explored = Explored();
            GM.EventManager.OnMapCoordLeftClick(target);
            Assert.True(Player.RunUntil(() => party.Coord == target && SM.GameLogic.CurrentState is PlayerTurnState, 300));
            Assert.True(party.MovePointsLeft < points);
            Assert.Equal(party.MovePointsLeft.ToString(), Core.PartyView.ActionPointsView.CurrentValueText.TextMeshProUGUI.text);
            Assert.True(Explored() > explored);
            ShellTests.BackToMainMenu();
        }

        /// <summary>
        /// The map screen's End Day button (EndPlayerTurnCommand, as Space) runs the AI's turn and starts a new
        /// day, which gives the party its move points again; the party view shows them.
        /// </summary>
        [Fact]
        public void EndingTheTurnStartsANewDay()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var map = SM.Game.Map;
            var party = (MovingParty)map.PlayerParties.Single();
            GM.EventManager.OnMapCoordLeftClick(party.Coord);
            var target = party.Coord.Neighbors().First(c => map.IsAccessible(c) && map.GetCoordData(c)?.Location == null
                && !map.AIParties.Any(p => p.Coord == c));
            GM.EventManager.OnMapCoordLeftClick(target);
            Assert.True(Player.RunUntil(() => party.Coord == target && SM.GameLogic.CurrentState is PlayerTurnState && !SM.GameLogic.IsRunning, 300));
            int spent = party.MovePointsLeft;
            int round = SM.Game.Round;
            var idle = map.AIParties.OfType<CreatureParty>().Single(p => p.BehaviourController.GetMoveBehaviourType() == eMoveBehaviour.None);
            var spawn = idle.Coord;

            Click(Core, "EndDayButton");
            Assert.True(Player.RunUntil(() => SM.Game.Round == round + 1 && SM.GameLogic.CurrentState is PlayerTurnState, 600));
            Assert.True(party.MovePointsLeft > spent);
            Assert.Equal(party.MovePointsLeft.ToString(), Core.PartyView.ActionPointsView.CurrentValueText.TextMeshProUGUI.text);

            // The idle creature party (the scavengers' camp) patrols its area (AreaPatrolBehavior): on a day's
            // roll against its MoveChance it steps towards a random hex within two of its base. Ending days
            // until it has left its hex, before the season turns (about 1 in 2,000 that it stays that long).
            for (int day = 0; day < 14 && idle.Coord == spawn; day++)
                EndTheDay();
            Assert.NotEqual(spawn, idle.Coord);
            Assert.True(HexCoord.Distance(idle.Coord, idle.BaseCoordinate) <= 2);
            ShellTests.BackToMainMenu();
        }

        /// <summary>
        /// Closes the notices, then clicks End Day once the turn is idle and runs until the next day's turn is
        /// idle (or until orUntil holds).
        /// </summary>
        static void EndTheDay(System.Func<bool> orUntil = null)
        {
            CloseNotices();
            Assert.True(Player.RunUntil(Idle, 300));
            int round = SM.Game.Round;
            Click(Core, "EndDayButton");
            Assert.True(Player.RunUntil(() => orUntil?.Invoke() == true || SM.Game.Round == round + 1 && Idle(), 600));
        }
    
        /// <summary>Errors and exceptions logged while a test runs, for its failure messages.</summary>
        static System.Collections.Generic.List<string> Record(out UnityEngine.Application.LogCallback callback)
        {
            var errors = new System.Collections.Generic.List<string>();
            callback = (text, trace, type) =>
            {
                if (type == UnityEngine.LogType.Error || type == UnityEngine.LogType.Exception)
                    errors.Add(text + " @ " + string.Join(" / ", (trace ?? "").Split('\n').Take(4)));
            };
            UnityEngine.Application.logMessageReceived += callback;
            return errors;
        }

        /// <summary>
        /// Walks the party to a hex the way the player does (select it, click the target, end the
        /// day when the move points run out), until it stands there.
        /// </summary>
        static void Walk(MovingParty party, HexCoord target, System.Collections.Generic.List<string> errors)
        {
            for (int day = 0; day < 4 && party.Coord != target; day++)
            {
                GM.EventManager.OnMapCoordLeftClick(party.Coord);
                GM.EventManager.OnMapCoordLeftClick(target);
                if (Player.RunUntil(() => party.Coord == target, 300))
                    break;
                Assert.True(Player.RunUntil(Idle, 300), "not idle: " + SM.GameLogic.CurrentState + " | " + string.Join("\n", errors.Distinct().Take(5)));
                int round = SM.Game.Round;
                Click(Core, "EndDayButton");
                Assert.True(Player.RunUntil(() => SM.Game.Round == round + 1 && Idle(), 600), "no new day | " + string.Join("\n", errors.Distinct().Take(5)));
            }
            Assert.Equal(target, party.Coord);
        }

        /// <summary>A right click on a hex (OnMapCoordRightClick, UIGameCoreForm.OnMapDetails) or the party view's hex info button opens its info: the deposit beside the start shows its resource; a hidden hex shows nothing.</summary>
        [Fact]
        public void RightClickingAHexShowsItsInfo()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var errors = Record(out var callback);
            var map = SM.Game.Map;
            var deposit = map.Locations.OfType<Deposit>().First();
            GM.EventManager.OnMapCoordRightClick(deposit.Coord);
            var form = GM.UIManager.GetForm<VALSAFEN.UI.UIMapHexInfoForm>();
            Assert.NotNull(form);
            Assert.True(form.Visible, string.Join("\n", errors));
            var shown = new[] { form.ResourceItemView, form.FoodItemView }.Where(v => v.Visible).ToList();
            Assert.Contains(shown, v => v.Data.ItemType == deposit.ResourceItem && v.Data.Quantity == deposit.Count);

            // The interest point two hexes off offers its story.
            var point = map.Locations.OfType<InterestPoint>().First(ip => ip.IsInteractive());
            GM.EventManager.OnMapCoordRightClick(point.Coord);
            Assert.True(form.Visible);
            Assert.Same(point, form.LocationView.Data);
            Assert.Equal(TagValues.GetValue(point.Type.Name_TagID), form.LocationView.Name.TextMeshProUGUI.text);
            Assert.True(form.LocationStoryButton.gameObject.activeSelf);

            // A creature party's hex shows its members, one view each.
            var creatures = map.AIParties.OfType<CreatureParty>().First();
            map.RevealArea(creatures.Coord, 0);
            GM.EventManager.OnMapCoordRightClick(creatures.Coord);
            Assert.True(form.CreaturePartyView.Visible, string.Join("\n", errors));
            Assert.Equal(creatures.Members, form.CreaturePartyView.PartyMemberGroup.ViewsList.Select(view => view.Data));

            // The party view's hex info button shows the party's own hex.
            Click(Core.PartyView, "HexInfoButton");
            Assert.True(form.Visible);
            Assert.Same(map.GetCoordData(SM.Game.PlayerParty.Coord).BiomeType, form.BiomeTypeView.Data);

            var hidden = map.Coords.First(c => map.GetCoordData(c).Visibility == eVisibility.Hidden);
            GM.EventManager.OnMapCoordRightClick(hidden);
            Assert.False(form.Visible);
            UnityEngine.Application.logMessageReceived -= callback;
            Assert.Empty(errors);
            ShellTests.BackToMainMenu();
        }

        /// <summary>
        /// The party walks onto the Wounded wildling; UIGameCoreForm.OnArrivePlayer offers it
        /// (UIInterestPointActivationForm), OK runs StartInterestPointCommand, whose ability starts its story.
        /// </summary>
        [Fact]
        public void ArrivingAtAnInterestPointAndAcceptingStartsItsStory()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var errors = Record(out var callback);
            var party = (MovingParty)SM.Game.Map.PlayerParties.Single();
            var point = SM.Game.Map.Locations.OfType<InterestPoint>().First(ip => ip.IsInteractive());
            Walk(party, point.Coord, errors);
            UIInterestPointActivationForm offer = null;
            Assert.True(Player.RunUntil(() => (offer = GM.UIManager.GetForm<UIInterestPointActivationForm>()) != null && offer.Visible, 120), string.Join("\n", errors.Distinct()));

            var executed = new System.Collections.Generic.List<ICommand>();
            System.Action<ICommand> onCommand = executed.Add;
            GameLogic.OnCommandExecute += onCommand;
            Click(offer.OkButton);
            Assert.False(offer.Visible);
            UIStoryForm storyForm = null;
            Assert.True(Player.RunUntil(() => (storyForm = GM.UIManager.GetForm<UIStoryForm>())?.Visible == true, 300), string.Join("\n", errors.Distinct()));
            GameLogic.OnCommandExecute -= onCommand;
            Assert.Contains(executed, c => c is StartInterestPointCommand sc && sc.InterestPoint == point);
            Assert.Same(GameData.Stories[19], StoryPlayerOf(storyForm).CurrentStory);
            Assert.NotEmpty(storyForm.LineEntries.GetComponentsInChildren<VALSAFEN.UI.UIBaseDataView>());
            UnityEngine.Application.logMessageReceived -= callback;
            ShellTests.BackToMainMenu();
        }

        /// <summary>
        /// While the party's offer is open, the hex info's Story button on the same point shows it again; one OK
        /// click then runs the point's StartInterestPointCommand once.
        /// </summary>
        [Fact]
        public void AnInterestPointOfferShownTwiceStartsItOnce()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var errors = Record(out var callback);
            var party = (MovingParty)SM.Game.Map.PlayerParties.Single();
            var point = SM.Game.Map.Locations.OfType<InterestPoint>().First(ip => ip.IsInteractive());
            Walk(party, point.Coord, errors);
            UIInterestPointActivationForm offer = null;
            Assert.True(Player.RunUntil(() => (offer = GM.UIManager.GetForm<UIInterestPointActivationForm>()) != null && offer.Visible, 120), string.Join("\n", errors.Distinct()));
            GM.EventManager.OnMapCoordRightClick(point.Coord);
            Click(GM.UIManager.GetForm<VALSAFEN.UI.UIMapHexInfoForm>().LocationStoryButton);
            Assert.Same(offer, GM.UIManager.GetForm<UIInterestPointActivationForm>());

            var executed = new System.Collections.Generic.List<ICommand>();
            System.Action<ICommand> onCommand = executed.Add;
            GameLogic.OnCommandExecute += onCommand;
            Click(offer.OkButton);
            Assert.True(Player.RunUntil(() => GM.UIManager.GetForm<UIStoryForm>()?.Visible == true, 300), string.Join("\n", errors.Distinct()));
            GameLogic.OnCommandExecute -= onCommand;
            Assert.Single(executed, c => c is StartInterestPointCommand);
            UnityEngine.Application.logMessageReceived -= callback;
            ShellTests.BackToMainMenu();
        }

        /// <summary>The hex info's Investigate on a location opens its exploration form (UIExplorationActivationForm), its description shown; OK closes it.</summary>
        [Fact]
        public void InvestigatingALocationShowsItsExplorationForm()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var point = SM.Game.Map.Locations.OfType<InterestPoint>().First();
            GM.EventManager.OnMapCoordRightClick(point.Coord);
            var info = GM.UIManager.GetForm<VALSAFEN.UI.UIMapHexInfoForm>();
            Assert.True(info.LocationInvestigateButton.gameObject.activeSelf);
            Click(info.LocationInvestigateButton);
            Assert.False(info.Visible);
            var form = GM.UIManager.GetForm<VALSAFEN.UI.UIExplorationActivationForm>();
            Assert.NotNull(form);
            Assert.True(form.Visible);
            Assert.Equal(TagValues.GetValue(point.Type.Description_TagID), form.Description.TextMeshProUGUI.text);
            Click(form.OkButton);
            Assert.False(form.Visible);
            ShellTests.BackToMainMenu();
        }

        /// <summary>
        /// The party walks onto the Wild berries; OnArrivePlayer offers the moral story, OK opens
        /// the choices (UIMoralStoryForm), a choice runs StartMoralStoryCommand and MoralStoryResultCommand:
        /// the choice is stored, the location is gone and the result form shows.
        /// </summary>
        [Fact]
        public void AMoralStoryChoiceIsMadeAndItsResultShown()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var errors = Record(out var callback);
            var party = (MovingParty)SM.Game.Map.PlayerParties.Single();
            var story = SM.Game.Map.Locations.OfType<MoralStory>().First();
            var choices = ((MoralStoryType)story.Type).MoralChoices;
            Walk(party, story.Coord, errors);
            UIMoralStoryActivationForm offer = null;
            Assert.True(Player.RunUntil(() => (offer = GM.UIManager.GetForm<UIMoralStoryActivationForm>()) != null && offer.Visible, 120), string.Join("\n", errors.Distinct()));
            Click(offer.OkButton);
            var choicesForm = GM.UIManager.GetForm<UIMoralStoryForm>();
            Assert.True(choicesForm.Visible);
            Click(choicesForm.MoralChoiceViews[0]);
            Assert.False(choicesForm.Visible);
            Assert.True(Player.RunUntil(() => Idle() && GM.UIManager.GetForm<UIMoralStoryResultForm>()?.Visible == true, 300), string.Join("\n", errors.Distinct()));
            Assert.Same(choices[0], story.MadeChoice);
            Assert.DoesNotContain(story, SM.Game.Map.Locations);
            UnityEngine.Application.logMessageReceived -= callback;
            ShellTests.BackToMainMenu();
        }

        /// <summary>
        /// While the choices are open, the hex info's Engage on the story's hex shows the same open form
        /// again (CreateForm hands back the open one); one click on a choice still makes the choice once.
        /// </summary>
        [Fact]
        public void AMoralStoryShownAgainMakesItsChoiceOnce()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var errors = Record(out var callback);
            var party = (MovingParty)SM.Game.Map.PlayerParties.Single();
            var story = SM.Game.Map.Locations.OfType<MoralStory>().First();
            Walk(party, story.Coord, errors);
            UIMoralStoryActivationForm offer = null;
            Assert.True(Player.RunUntil(() => (offer = GM.UIManager.GetForm<UIMoralStoryActivationForm>()) != null && offer.Visible, 120), string.Join("\n", errors.Distinct()));
            Click(offer.OkButton);
            var choicesForm = GM.UIManager.GetForm<UIMoralStoryForm>();
            GM.EventManager.OnMapCoordRightClick(story.Coord);
            Click(GM.UIManager.GetForm<VALSAFEN.UI.UIMapHexInfoForm>().LocationEngageButton);
            Assert.Same(choicesForm, GM.UIManager.GetForm<UIMoralStoryForm>());

            var executed = new System.Collections.Generic.List<ICommand>();
            System.Action<ICommand> onCommand = executed.Add;
            GameLogic.OnCommandExecute += onCommand;
            Click(choicesForm.MoralChoiceViews[0]);
            Assert.True(Player.RunUntil(() => Idle() && GM.UIManager.GetForm<UIMoralStoryResultForm>()?.Visible == true, 300), string.Join("\n", errors.Distinct()));
            GameLogic.OnCommandExecute -= onCommand;
            Assert.Single(executed.OfType<StartMoralStoryCommand>());
            Assert.Single(executed.OfType<MoralStoryResultCommand>());
            UnityEngine.Application.logMessageReceived -= callback;
            ShellTests.BackToMainMenu();
        }

        /// <summary>
        /// A story (StartStoryCommand, as the StartStory ability queues it) opens UIStoryForm, whose
        /// Next button plays it line by line, a view per line, up to its choice line; a click on a choice's
        /// view (UIChoiceLineView.MakeChoice) plays its branch and moves the driving force's mood, the other
        /// choices hide; Finish closes the form. The line views show their lines' texts.
        /// </summary>
        [Fact]
        public void AStoryPlaysToItsChoiceAndOutcome()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var errors = Record(out var callback);
            SM.GameLogic.AddCommand(new StartStoryCommand(GameData.Stories[19]));
            UIStoryForm form = null;
            Assert.True(Player.RunUntil(() => (form = GM.UIManager.GetForm<UIStoryForm>()) != null && form.Visible, 120), string.Join("\n", errors.Distinct()));
            Assert.Equal("A wildling lies in the grass, an arrow in his side.", form.LineEntries.GetComponentInChildren<UIStoryLineView>().Speech.TextMeshProUGUI.text);
            var next = form.NextButton.GetComponent<UnityEngine.UI.Button>();
            for (int i = 0; i < 50 && form.NextButton.activeSelf; i++)
                Click(next);
            Assert.False(form.FinishButton.activeSelf);
            var lines = form.LineEntries.GetComponentsInChildren<VALSAFEN.UI.UIBaseDataView>().Where(v => v.transform.parent == form.LineEntries).ToList();
            Assert.True(lines.Count > 1);
            var choiceView = Assert.IsType<UIChoiceLineView>(lines.Last());
            var speaker = form.LineEntries.GetComponentInChildren<UICharacterLineView>();
            Assert.Equal(speaker.Data.GetCharacter().Name, speaker.CharacterView.Name.TextMeshProUGUI.text);

            // The choice that speaks to a member's driving force: it moves that member's mood.
            var members = SM.Game.PlayerParty.Members.OfType<Character>().ToList();
            var choice = choiceView.Data.Choices.First(c => members.Any(m => m.DrivingForce == c.DrivingForce));
            var moved = members.First(m => m.DrivingForce == choice.DrivingForce);
            int mood = moved.GetStatValue(GameData.Stats_Obj.Mood);
            var executed = new System.Collections.Generic.List<ICommand>();
            System.Action<ICommand> onCommand = executed.Add;
            GameLogic.OnCommandExecute += onCommand;
            Assert.Equal(choiceView.Data.Choices.Count, choiceView.ChoiceGroupView.ViewsList.Count);
            Click(choiceView.ChoiceGroupView.GetView(choice));
            Assert.All(choiceView.ChoiceGroupView.ViewsList, v => Assert.Equal(v.Data == choice, v.gameObject.activeSelf));
            Assert.False(choiceView.ChoiceGroupView.GetView(choice).GetComponent<UnityEngine.UI.Button>().interactable);
            for (int i = 0; i < 50 && form.NextButton.activeSelf; i++)
                Click(next);
            Assert.True(form.FinishButton.activeSelf);
            Assert.True(Player.RunUntil(Idle, 300), string.Join("\n", errors.Distinct()));
            GameLogic.OnCommandExecute -= onCommand;
            Assert.Contains(executed, c => c is ChangeMoodCommand m && m.Character == moved);
            Assert.True(mood != moved.GetStatValue(GameData.Stats_Obj.Mood), mood + " -> " + moved.GetStatValue(GameData.Stats_Obj.Mood) + " " + CONST.DRIVING_FORCE_MOOD);
            Click(form.FinishButton.transform);
            Assert.False(form.Visible);
            Assert.True(Player.RunUntil(Idle, 300), string.Join("\n", errors.Distinct()));
            UnityEngine.Application.logMessageReceived -= callback;
            Assert.Empty(errors);
            ShellTests.BackToMainMenu();
        }

        /// <summary>
        /// The leafclaw siege story's Leave choice, played through the story form's buttons, adds the creatures its
        /// spawn lists roll (AbilityLogic.AddCreatures, ComplexSpawnRuleList and SpawnRuleList.GetCreatures) and starts
        /// their battle without the initiative: three on the field, the rest in reserve; the enemies attack first and
        /// choose their next targets (ShowAttackPhase) before the player's phase. A dead enemy's view is freed after its
        /// death plays out, before the reserve takes it (the death command's delay).
        /// </summary>
        [Fact]
        public void AStoryChoiceThatAddsCreaturesStartsTheirBattle()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var errors = Record(out var callback);
            PlayStory(GameData.Stories_Obj.LeafclawSiege_Story, GameData.Stories_Obj.LeafclawSiege_Leave_Substory);
            Assert.True(Player.RunUntil(BattleIdle, 3000), GameLogic.CurrentCommand + " " + CardBattleState.instance?.CurrentPhase + " | " + string.Join("\n", errors.Distinct()));
            var battle = CardBattleState.instance;
            var types = GameData.CreatureSpawnParties_Obj.LeafclawsC3.SpawnRules.SelectMany(r => r.SpawnRules.SpawnRules).SelectMany(r => r.Creatures).Select(c => c.Creature).ToList();
            Assert.All(battle.CreatureParty.Members, m => Assert.Contains(((Creature)m).Type, types));
            Assert.Equal(3, battle.Enemies.Count);
            Assert.NotEmpty(battle.EnemySupport);
            Assert.Equal(1, battle.CurrentRound.Value);
            Assert.Contains(SM.GameLogic.History, c => c is PlaySpellCommand attack && attack.Owner is Enemy);

            var reserve = battle.EnemySupport.First();
            SM.GameLogic.AddCommand(new EncounterDeathCommand(battle.Enemies[0], GameData.DeathTypes_Obj.Destroyed, null));
            Assert.True(Player.RunUntil(BattleIdle, 1200), string.Join("\n", errors.Distinct()));
            Assert.Contains(Cards.BattleController.instance.Enemies, v => (v.Data as Enemy)?.Creature == reserve);
            UnityEngine.Application.logMessageReceived -= callback;
            Assert.Empty(errors);
            ShellTests.BackToMainMenu();
        }

        /// <summary>
        /// A quest stage received (AddQuestCommand) shows its notice, whose button opens the quest form; it is
        /// tracked by its goals (ItemGoal follows the party's inventory); with both items held it completes by itself
        /// and its reward (GetLoot) is given; the map screen's quest button then shows it.
        /// </summary>
        [Fact]
        public void AQuestIsReceivedTrackedCompletedAndRewarded()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var errors = Record(out var callback);
            var stage = GameData.QuestStages[13];
            SM.GameLogic.AddCommand(new AddQuestCommand(stage));
            Assert.True(Player.RunUntil(Idle, 120));
            var quest = SM.Game.Quests.Single(q => q.Stage == stage);
            Assert.False(quest.CheckCanComplete());
            // The new quest's notice names it; its button opens the quest form on it.
            var notice = GM.UIManager.GetForm<UINewQuestNotification>();
            Assert.Equal(TagValues.GetValue(stage.Name_TagID), notice.QuestGoalView.Name.TextMeshProUGUI.text);
            Assert.NotEmpty(notice.QuestGoalView.Name.TextMeshProUGUI.text);
            Click(notice, "QuestButton");
            Assert.False(notice.Visible);
            var form = GM.UIManager.GetForm<UIQuestForm>();
            Assert.Same(quest, form.questGoalView.Data);
            Player.Frame();
            Assert.Contains(form.QuestListController.MainQuestsGroup.ViewsList.Concat(form.QuestListController.SideQuestsGroup.ViewsList), v => v.Data == quest);
            Assert.NotEmpty(form.questGoalView.Description.TextMeshProUGUI.text);
            form.Hide();

            var inventory = SM.Game.PlayerParty.Inventory;
            var first = (clItemType)stage.Goals[0].GoalAssets[0];
            var second = (clItemType)stage.Goals[1].GoalAssets[0];
            inventory.AddItem(first, stage.Goals[0].Value);
            Assert.Equal(stage.Goals[0].Value, quest.Goals[0].CurrentValue);
            Assert.Contains(quest, SM.Game.Quests);
            int held = inventory.Items.Sum(i => i.Quantity) + stage.Goals[1].Value;
            inventory.AddItem(second, stage.Goals[1].Value);
            Assert.DoesNotContain(quest, SM.Game.Quests);
            Assert.Contains(quest, SM.Game.CompletedQuests);
            Assert.True(Player.RunUntil(Idle, 300), string.Join("\n", errors.Distinct()));
            Assert.True(inventory.Items.Sum(i => i.Quantity) > held, "no reward");
            // The map screen's quest button shows the first quest: with none open, the completed one.
            Click(Core, "QuestButton");
            Assert.Same(quest, GM.UIManager.GetForm<UIQuestForm>().questGoalView.Data);
            UnityEngine.Application.logMessageReceived -= callback;
            ShellTests.BackToMainMenu();
        }

        /// <summary>
        /// When the last member of the player's party dies (Party.KillMember), the party is destroyed,
        /// the game ends (GameEndState, UIGameEndForm) and its confirm returns to the main menu.
        /// </summary>
        [Fact]
        public void LosingThePartyEndsTheGame()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var errors = Record(out var callback);
            var party = (MovingParty)SM.Game.Map.PlayerParties.Single();
            foreach (var member in party.Members.ToList())
                party.KillMember(member);
            Assert.True(party.IsDestroyed);
            UIGameEndForm end = null;
            Assert.True(Player.RunUntil(() => (end = GM.UIManager.GetForm<UIGameEndForm>()) != null && end.Visible, 300),
                SM.GameLogic.CurrentState + " | " + string.Join("\n", errors.Distinct()));
            UnityEngine.Application.logMessageReceived -= callback;
            Assert.IsType<GameEndState>(SM.GameLogic.CurrentState);
            Assert.Equal("The game is over.", end.transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.Equal("-", Core.PartyView.ActionPointsView.CurrentValueText.TextMeshProUGUI.text);
            Click(end, "ConfirmButton");
            Player.Frame();
            Assert.Null(SM.Game);
            Assert.False(GM.IsGameActive());
            Player.RunFrames(60);
        }

        /// <summary>
        /// The map camera (MapCameraNavigation). At the map's start the game focuses on the party
        /// and zooms fully in (PlayerPartyManager): the camera sits ClampSize.x from the anchor, tilted
        /// by CameraAngleCurve's value there. With the cursor resting in the screen's lower left corner
        /// the view scrolls down, never past the map's edges (ClampPosition); a view moved beyond them
        /// comes back to the map's corner.
        /// </summary>
        [Fact]
        public void TheMapCameraZoomsInOnThePartyAndScrollsWithinTheMap()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var navigation = VALSAFEN.Map.MapCameraManager.MapCameraNavigation;
            var anchor = navigation.CameraAnchor.transform;
            Player.RunFrames(90);
            Assert.Equal(navigation.ClampSize.x, navigation.CameraDistance, 3);
            float tilt = navigation.CameraAngleCurve.Evaluate(0f);
            Assert.NotEqual(0f, tilt);
            Assert.True(UnityEngine.Quaternion.Angle(UnityEngine.Quaternion.Euler(tilt, 0f, 0f), navigation.CameraRotationAnchor.transform.localRotation) < 0.01f);

            var map = SM.Game.Map;
            var view = GM.MapManager.HexMapView;
            UnityEngine.Vector2 min = view.GetWorldPosition(map.MinCoord()), max = view.GetWorldPosition(map.MaxCoord());
            float xMin = System.Math.Min(min.x, max.x), xMax = System.Math.Max(min.x, max.x), yMin = System.Math.Min(min.y, max.y), yMax = System.Math.Max(min.y, max.y);
            var before = anchor.position;
            Player.RunFrames(120);
            var after = anchor.position;
            Assert.True(after.y < before.y, before + " -> " + after);
            Assert.True(after.x >= xMin && after.x <= xMax && after.y >= yMin && after.y <= yMax, after + " outside " + min + " " + max);

            navigation.SetPosition(new HexCoord(-30, 60));
            Player.Frame();
            Assert.Equal(xMin, anchor.position.x, 3);
            Assert.Equal(yMin, anchor.position.y, 3);
            ShellTests.BackToMainMenu();
        }

        /// <summary>
        /// A guarding creature party beside the player's: the party moves onto it, UIGameCoreForm.OnArrivePlayer
        /// offers the passive encounter (UIEncounterActivationForm), whose OK starts the battle (CardBattleState).
        /// The battle itself is BattleTests' work.
        /// </summary>
        [Fact]
        public void EngagingAnEncounterFromTheMapStartsTheBattle()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var party = (MovingParty)SM.Game.Map.PlayerParties.Single();
            var coord = party.Coord.Neighbors().First(c => MapUtils.CoordData(c) != null && MapUtils.CoordData(c).Party == null
                && MapUtils.CoordData(c).Location == null && MapUtils.CoordData(c).CreatureSpace >= 2 && SM.Game.Map.IsAccessible(c));
            var creatures = MapLogic.CreateCreatureParty(GameData.Creatures.First(c => c.EncounterEntity != null), coord, 2, true);
            GM.EventManager.OnMapCoordLeftClick(party.Coord);
            GM.EventManager.OnMapCoordLeftClick(coord);
            UIEncounterActivationForm form = null;
            Assert.True(Player.RunUntil(() => (form = GM.UIManager.GetForm<UIEncounterActivationForm>())?.Visible == true, 300), SM.GameLogic.CurrentState.ToString());
            Click(form.OkButton);
            Assert.False(form.Visible);
            Assert.True(Player.RunUntil(() => SM.GameLogic.CurrentState is CardBattleState, 300), SM.GameLogic.CurrentState.ToString());
            Assert.Same(creatures, ((CardBattleState)SM.GameLogic.CurrentState).StartEncounterData.CreatureParty);
            LeaveTheBattle();
        }

        /// <summary>Out of the battle as BattleTests leaves it.</summary>
        static void LeaveTheBattle()
        {
            GM.GameManager.ShowMainMenu();
            Player.Frame();
            SM.GameLogic.Clear();
            SM.GameLogic.IsPaused = false;
            Player.RunFrames(60);
        }

        /// <summary>
        /// Two inquisitor scouts (aggressive, as the map editor's third encounter) two hexes from the party
        /// see it (VisionRange). The End Day's round end turns them alert, they attack, step onto the party's hex, and
        /// the battle starts at a round's end. The party's alert state keeps a round's strongest alert, so it reaches
        /// Attack though the neutral scavengers' camp asks for its default each round.
        /// </summary>
        [Fact]
        public void ACreaturePartyThatSeesThePartyTurnsAlertAttacksAndStartsTheBattle()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            var map = SM.Game.Map;
            var party = (MovingParty)map.PlayerParties.Single();
            Assert.Contains(map.AIParties.OfType<CreatureParty>(), p => p.Members.OfType<Creature>().Any(c => c.Type.Behaviour == eBehaviourPattern.Neutral));
            var scout = GameData.Creatures_Obj.InquisitorScout;
            var coord = map.Coords.First(c => HexCoord.Distance(c, party.Coord) == 2 && MapUtils.CoordData(c).Party == null
                && MapUtils.CoordData(c).Location == null && scout.Biomes.Contains(MapUtils.CoordData(c).BiomeType)
                && c.Neighbors().Any(n => HexCoord.Distance(n, party.Coord) == 1 && scout.Biomes.Contains(MapUtils.CoordData(n)?.BiomeType)));
            var scouts = MapLogic.CreateCreatureParty(scout, coord, 2);
            var behaviours = new System.Collections.Generic.List<eMoveBehaviour>();
            var alerts = new System.Collections.Generic.List<eMoveBehaviour>();
            for (int day = 0; day < 4 && !(SM.GameLogic.CurrentState is CardBattleState); day++)
            {
                EndTheDay(() => SM.GameLogic.CurrentState is CardBattleState);
                behaviours.Add(scouts.BehaviourController.MoveBehaviourType);
                alerts.Add(party.AlertState);
            }
            Assert.True(SM.GameLogic.CurrentState is CardBattleState, string.Join(",", behaviours) + " / " + string.Join(",", alerts));
            Assert.Same(scouts, ((CardBattleState)SM.GameLogic.CurrentState).StartEncounterData.CreatureParty);
            Assert.Equal(eMoveBehaviour.Target, behaviours[0]);
            Assert.Equal(eMoveBehaviour.Target, alerts[0]);
            Assert.Contains(eMoveBehaviour.Attack, alerts);
            LeaveTheBattle();
        }
    }
}
