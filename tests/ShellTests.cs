using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cards;
using LogicEngine;
using UnityEngine;
using Player = UnityEngine.StandIn.Player;
using VALSAFEN;
using VALSAFEN.UI;
using Xunit;
using static GameTests.GameBoot;

namespace GameTests
{
    /// <summary>The application shell's features, through their screens: the views and buttons the forms' prefabs hold.</summary>
    public class ShellTests
    {

        /// <summary>
        /// The main menu's New Game up to the roster: the tutorial question (unless the player said not to
        /// ask again) answered No, then the difficulty form's Accept with its toggles as they start. The
        /// mulligan form opens with its slot views filled.
        /// </summary>
        internal static UICharacterMulliganForm OpenRoster()
        {
            if (GM.IsGameActive())
                BackToMainMenu();
            var menu = GM.UIManager.GetForm<UIMainMenuForm>();
            Assert.True(menu != null && menu.Visible);
            Click(menu.NewGameButton);
            var tutorial = GM.UIManager.GetForm<UITutorialSelectForm>();
            Assert.True(tutorial == null || tutorial.transform.Find("Question").GetComponent<TMPro.TextMeshProUGUI>().text == "Play the tutorial first?");
            if (tutorial != null)
                Click(tutorial.ButtonCancel);
            var difficulty = GM.UIManager.GetForm<UIDifficultySettingsForm>();
            Assert.True(difficulty != null && difficulty.Visible);
            Assert.Equal("5", difficulty.EasyAilmentValueText.TextMeshProUGUI.text);
            Click(difficulty.transform.Find("AcceptButton"));
            Assert.Null(GM.UIManager.GetForm<UIDifficultySettingsForm>());
            var roster = GM.UIManager.GetForm<UICharacterMulliganForm>();
            Assert.NotNull(roster);
            return roster;
        }

        /// <summary>
        /// A new game as the player starts it (OpenRoster, then the roster's Next), run by frames until the
        /// first chapter's map is generated and shown and the round has reached the player's turn with the
        /// command queue idle. The chapter intro holds the queue while it shows; the player closes it.
        /// Returns the roster the form handed over.
        /// </summary>
        internal static List<Character> StartNewGame(System.Action<UICharacterMulliganForm> editRoster = null)
        {
            var roster = OpenRoster();
            editRoster?.Invoke(roster);
            var characters = roster.MulliganRoster.ViewsList.Select(view => view.Data.Character).ToList();
            var errors = new List<string>();
            Application.LogCallback record = (text, trace, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception)
                    errors.Add(text + " @ " + trace);
            };
            Application.logMessageReceived += record;
            Click(roster.NextButton);
            bool started = Player.RunUntil(() =>
            {
                var intro = GM.UIManager.GetForm<UIChapterIntroForm>();
                if (intro != null && intro.Visible)
                    intro.Hide();
                return GM.IsMapActive() && SM.GameLogic.CurrentState is PlayerTurnState
                    && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning;
            }, 600);
            Application.logMessageReceived -= record;
            Assert.True(started, $"{SM.GameLogic?.CurrentState} running={SM.GameLogic?.IsRunning} command={GameLogic.CurrentCommand} delays={DelayHolders()} | "
                + string.Join("\n", errors.Distinct().Take(5)));
            return characters;
        }

        /// <summary>What holds the command queue (DelayController), for a stalled start's message.</summary>
        static string DelayHolders()
        {
            var dict = (System.Collections.IDictionary)typeof(DelayController).GetField("_delayDict", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(DelayController.instance);
            return string.Join(";", dict.Keys.Cast<object>().Select(k => k + ":" + string.Join(",", ((System.Collections.IEnumerable)dict[k]).Cast<object>())));
        }

        /// <summary>New Game from the main menu reaches the first chapter's map with the roster the mulligan form made.</summary>
        [Fact]
        public void NewGameReachesTheFirstChaptersMap()
        {
            GameBoot.Ensure();
            var roster = StartNewGame();
            Assert.True(GM.IsMapActive());
            Assert.IsType<PlayerTurnState>(SM.GameLogic.CurrentState);
            Assert.Equal(CONST.STARTING_APPRENTICES, roster.Count);
            Assert.Equal(roster, SM.Game.PlayerParty.Members.OfType<Character>().ToList());
            Assert.Equal(roster, SM.Game.Characters);
            Assert.Same(GM.MapManager, Object.FindObjectOfType<VALSAFEN.Map.MapManager>());
            BackToMainMenu();
        }

        /// <summary>The pause menu's Exit: the game unloads and the main menu shows again.</summary>
        internal static void BackToMainMenu()
        {
            GM.GameManager.ShowMainMenu();
            Player.Frame();
            Assert.Null(SM.Game);
            Assert.False(GM.IsGameActive());
        }

        /// <summary>The main menu's Load: the save/load form with the saves' views.</summary>
        static UISaveLoadForm OpenLoad()
        {
            Click(GM.UIManager.GetForm<UIMainMenuForm>().SaveLoadButton);
            var form = GM.UIManager.GetForm<UISaveLoadForm>();
            Assert.True(form != null && form.Visible);
            Assert.Equal("Load", form.HeaderText.TextMeshProUGUI.text);
            return form;
        }

        static UIBaseDataView<SaveData> SaveView(UISaveLoadForm form, string name) =>
            form.SavesGroup.ViewsList.SingleOrDefault(view => view.Data.Name == name);

        /// <summary>A save picked in the main menu's Load list and loaded brings the game back.</summary>
        [Fact]
        public void SaveThenLoadRestoresTheGame()
        {
            GameBoot.Ensure();
            StartNewGame();
            var mapId = SM.Game.Map.ID;
            var members = SM.Game.PlayerParty.Members.OfType<Character>().Select(c => c.Name).ToList();
            SaveAs("shell-test");
            BackToMainMenu();

            var form = OpenLoad();
            Assert.False(form.ActionButton.gameObject.activeSelf);
            Click(SaveView(form, "shell-test"));
            Assert.True(form.ActionButton.gameObject.activeSelf);
            Assert.Equal("Load", form.ActionButtonText.TextMeshProUGUI.text);
            Click(form.ActionButton);
            Assert.Null(GM.UIManager.GetForm<UISaveLoadForm>());
            Assert.True(Player.RunUntil(() => SM.Game != null && GM.IsGameActive() && SM.Game.Map != null, 600));
            Assert.Equal(mapId, SM.Game.Map.ID);
            Assert.Equal(members, SM.Game.PlayerParty.Members.OfType<Character>().Select(c => c.Name).ToList());
            BackToMainMenu();
        }

        /// <summary>After two saves and the exit to the main menu, its Continue loads the later one.</summary>
        [Fact]
        public void ContinueLoadsTheLatestSave()
        {
            GameBoot.Ensure();
            StartNewGame();
            SaveAs("shell-continue-1");
            SM.Game.PlayerParty.Members.OfType<Character>().First().Nickname = "Latest";
            SaveAs("shell-continue-2");
            BackToMainMenu();
            var menu = GM.UIManager.GetForm<UIMainMenuForm>();
            Assert.True(menu.ContinueButton.Available);
            Click(menu.ContinueButton);
            Assert.True(Player.RunUntil(() => SM.Game != null && GM.IsGameActive() && SM.Game.Map != null, 600));
            Assert.Equal("Latest", SM.Game.PlayerParty.Members.OfType<Character>().First().Nickname);
            BackToMainMenu();
        }

        static void SaveAs(string name)
        {
            bool saved = false;
            System.Action onSaved = () => saved = true;
            GM.EventManager.OnGameSaveComplete += onSaved;
            GM.SaveLoadManager.Save(name);
            Assert.True(Player.RunUntil(() => saved, 600));
            GM.EventManager.OnGameSaveComplete -= onSaved;
        }

        /// <summary>
        /// A save dragged out of the Load list asks to be deleted; OK deletes its file and the list
        /// shows it no more.
        /// </summary>
        [Fact]
        public void SavesAreListedAndDeleted()
        {
            GameBoot.Ensure();
            StartNewGame();
            SaveAs("shell-delete");
            int round = SM.Game.Round;
            BackToMainMenu();
            var save = GM.SaveLoadManager.GetAllSaveDatas().Single(s => s.Name == "shell-delete");
            Assert.True(File.Exists(save.Path));

            var form = OpenLoad();
            var view = SaveView(form, "shell-delete");
            Assert.Equal(round.ToString(), ((UISaveView)view).DaysText.TextMeshProUGUI.text);
            var drag = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { pointerDrag = view.gameObject };
            view.GetComponent<UIDraggable>().OnBeginDrag(drag);
            view.GetComponent<UIDraggable>().OnEndDrag(drag);
            var confirm = GM.UIManager.GetForm<UIModalDialogForm>();
            Assert.True(confirm != null && confirm.Visible);
            Assert.Equal("Are you sure?", ((UITextView)confirm.TitleText).TextMeshProUGUI.text);
            Assert.True(File.Exists(save.Path));
            Click(confirm.ButtonOk);
            Assert.False(File.Exists(save.Path));
            Assert.Null(SaveView(form, "shell-delete"));
            Assert.DoesNotContain(GM.SaveLoadManager.GetAllSaveDatas(), s => s.Name == "shell-delete");
            form.Hide();
        }

        /// <summary>The main menu's Exit quits: the player runs no more frames.</summary>
        [Fact]
        public void QuitEndsTheLoop()
        {
            GameBoot.Ensure();
            if (GM.IsGameActive())
                BackToMainMenu();
            Assert.False(Player.QuitRequested);
            float time = Time.time;
            Click(GM.UIManager.GetForm<UIMainMenuForm>().ExitButton);
            try
            {
                Assert.True(Player.QuitRequested);
                Player.RunFrames(5);
                Assert.Equal(time, Time.time);
            }
            finally
            {
                // No frame ran, so nothing has shut down: clear the flag for the tests that share this world.
                typeof(Player).GetProperty(nameof(Player.QuitRequested)).SetValue(null, false);
            }
        }

        /// <summary>
        /// A2a: the roster's first slot view, through its buttons: the reroll keeps who the apprentice is,
        /// the portrait reroll gives a new face, the school and driving force pickers set the slot's school
        /// and the apprentice's force, the spell tree opens; the edit controller switches the gender and
        /// rolls face and name. Next starts the game with that apprentice, taught its school's start spells.
        /// </summary>
        [Fact]
        public void RosterIsEditedBeforeStarting()
        {
            GameBoot.Ensure();
            Character edited = null;
            var roster = StartNewGame(form =>
            {
                var slot = (UIMulliganItemView)form.MulliganRoster.ViewsList[0];
                var first = slot.Data.Character;
                Assert.Same(first, slot.CharacterView.Data);
                Click(slot.RerollButton);
                Assert.NotSame(first, slot.Data.Character);
                Assert.Equal(first.ID, slot.Data.Character.ID);
                Assert.Equal(first.Name_TagID, slot.Data.Character.Name_TagID);
                Assert.Same(first.Gender, slot.Data.Character.Gender);
                Assert.Same(slot.Data.Character, slot.CharacterView.Data);

                var face = slot.Data.Character.Face;
                Click(slot.RerollPortraitButton);
                Assert.NotSame(face, slot.Data.Character.Face);

                Click(slot.SelectSpellClassButton);
                var schools = GM.UIManager.GetForm<UIMagicSchoolSelectionForm>();
                Assert.True(schools != null && schools.Visible);
                Click(schools.GroupView.ViewsList.First(view => view.Data.SpellClass == GameData.SpellClasses_Obj.FrostClass));
                Assert.Null(GM.UIManager.GetForm<UIMagicSchoolSelectionForm>());
                Assert.Same(GameData.SpellClasses_Obj.FrostClass, slot.Data.SpellClass);
                Assert.Same(GameData.SpellClasses_Obj.FrostClass, slot.SpellClassView.Data);

                Click(slot.SelectDrivingForceButton);
                Click(GM.UIManager.GetForm<UIDrivingForceSelectionForm>().transform.Find("RevengeButton"));
                Assert.Same(GameData.DrivingForces_Obj.Revenge, slot.Data.Character.DrivingForce);
                Assert.Same(GameData.DrivingForces_Obj.Revenge, slot.CharacterView.DrivingForceView.Data);

                Click(slot.SpellTreeButton);
                var tree = GM.UIManager.GetForm<UISpellTreeForm>();
                Assert.True(tree != null && tree.Visible);
                tree.Hide();

                var edit = slot.GetComponent<UICharacterEditController>();
                var gender = slot.Data.Character.Gender;
                face = slot.Data.Character.Face;
                Click(edit.GenderSwitchButton);
                Assert.NotSame(gender, slot.Data.Character.Gender);
                Assert.NotSame(face, slot.Data.Character.Face);
                Assert.Contains(GameData.CharacterNames, n => n.Name_TagID == slot.Data.Character.Name_TagID && (n.Gender == slot.Data.Character.Gender || n.Gender == Dictionary.Gender_Obj.Any));
                face = slot.Data.Character.Face;
                Click(edit.FaceRollButton);
                Assert.NotSame(face, slot.Data.Character.Face);
                Click(edit.NameRollButton);
                Assert.False(string.IsNullOrEmpty(slot.Data.Character.Name));
                Assert.Equal(slot.Data.Character.Name, slot.CharacterView.Name.TextMeshProUGUI.text);
                edited = slot.Data.Character;
            });
            Assert.Same(edited, roster[0]);
            Assert.Same(edited, SM.Game.PlayerParty.Members[0]);
            Assert.Same(GameData.DrivingForces_Obj.Revenge, edited.DrivingForce);
            Assert.Equal(GameData.SpellClasses_Obj.FrostClass.StartSpells.OrderBy(spell => spell.ID), edited.SpellSystem.KnownSpells.OrderBy(spell => spell.ID));
            BackToMainMenu();
        }
    }
}
