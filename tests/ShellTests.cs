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

namespace GameTests
{
    /// <summary>The application shell's jobs, through the calls their screens' handlers make.</summary>
    public class ShellTests
    {
        /// <summary>
        /// The roster UICharacterMulliganForm hands over: default-template apprentices, each reset
        /// to its school's start spells (OnNextClick), schools by slot, with the difficulty settings.
        /// </summary>
        internal static NewGameData MulliganNewGameData()
        {
            var schools = new[] { GameData.SpellClasses_Obj.FireClass, GameData.SpellClasses_Obj.FrostClass,
                GameData.SpellClasses_Obj.DamageClass, GameData.SpellClasses_Obj.FearClass };
            var list = new List<Character>();
            for (int i = 0; i < CONST.STARTING_APPRENTICES; i++)
            {
                var character = CharacterGenerator.GenerateCharacter(GameData.NewCharacters_Obj.DefaultCharacter);
                character.SpellSystem.RemoveSpellClass(character.SpellSystem.SpellClasses[0]);
                character.SpellSystem.KnownSpells.Clear();
                foreach (var spellType in schools[i % schools.Length].StartSpells)
                    character.SpellSystem.AddSpell(spellType);
                list.Add(character);
            }
            var data = new NewGameData { Characters = list, Items = new Inventory().Items, BuildVersion = Application.version };
            // The difficulty form comes first (UIMainMenuForm.ShowDifficultySettings): its Accept, toggles as they start.
            var difficulty = GM.UIManager.CreateForm<UIDifficultySettingsForm>();
            difficulty.Show(data, accepted => data = accepted);
            difficulty.Accept();
            return data;
        }

        /// <summary>
        /// A new game through GameManager.CreateNewGame, run by frames until the first chapter's
        /// map is generated and shown and the round has reached the player's turn with the command
        /// queue idle. The chapter intro holds the queue while it shows; the player closes it.
        /// </summary>
        internal static void StartNewGame()
        {
            var errors = new List<string>();
            Application.LogCallback record = (text, trace, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception)
                    errors.Add(text + " @ " + trace);
            };
            Application.logMessageReceived += record;
            GM.GameManager.CreateNewGame(MulliganNewGameData());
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
        }

        /// <summary>What holds the command queue (DelayController), for a stalled start's message.</summary>
        static string DelayHolders()
        {
            var dict = (System.Collections.IDictionary)typeof(DelayController).GetField("_delayDict", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(DelayController.instance);
            return string.Join(";", dict.Keys.Cast<object>().Select(k => k + ":" + string.Join(",", ((System.Collections.IEnumerable)dict[k]).Cast<object>())));
        }

        [Fact]
        public void NewGameReachesTheFirstChaptersMap()
        {
            GameBoot.Ensure();
            StartNewGame();
            Assert.True(GM.IsMapActive());
            Assert.IsType<PlayerTurnState>(SM.GameLogic.CurrentState);
            Assert.Equal(CONST.STARTING_APPRENTICES, SM.Game.PlayerParty.Members.Count);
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

        [Fact]
        public void SaveThenLoadRestoresTheGame()
        {
            GameBoot.Ensure();
            StartNewGame();
            var mapId = SM.Game.Map.ID;
            var members = SM.Game.PlayerParty.Members.OfType<Character>().Select(c => c.Name).ToList();
            SaveAs("shell-test");

            var save = GM.SaveLoadManager.GetAllSaveDatas().First(s => s.Name == "shell-test");
            var before = SM.Game;
            GM.SaveLoadManager.Load(save);
            Assert.True(Player.RunUntil(() => SM.Game != null && SM.Game != before && GM.IsGameActive() && SM.Game.Map != null, 600));
            Assert.Equal(mapId, SM.Game.Map.ID);
            Assert.Equal(members, SM.Game.PlayerParty.Members.OfType<Character>().Select(c => c.Name).ToList());
            BackToMainMenu();
        }

        /// <summary>A3: after two saves and the exit to the main menu, its Continue loads the later one.</summary>
        [Fact]
        public void ContinueLoadsTheLatestSave()
        {
            GameBoot.Ensure();
            StartNewGame();
            SaveAs("shell-continue-1");
            SM.Game.PlayerParty.Members.OfType<Character>().First().Nickname = "Latest";
            SaveAs("shell-continue-2");
            BackToMainMenu();
            Call(GM.UIManager.GetForm<UIMainMenuForm>(), "OnContinueClick");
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

        [Fact]
        public void SavesAreListedAndDeleted()
        {
            GameBoot.Ensure();
            StartNewGame();
            bool saved = false;
            System.Action onSaved = () => saved = true;
            GM.EventManager.OnGameSaveComplete += onSaved;
            GM.SaveLoadManager.ForceSave("shell-delete");
            Assert.True(Player.RunUntil(() => saved, 600));
            GM.EventManager.OnGameSaveComplete -= onSaved;

            var save = GM.SaveLoadManager.GetAllSaveDatas().Single(s => s.Name == "shell-delete");
            Assert.True(File.Exists(save.Path));
            GM.SaveLoadManager.DeleteSave(save);
            Assert.DoesNotContain(GM.SaveLoadManager.GetAllSaveDatas(), s => s.Name == "shell-delete");
            Assert.NotNull(GM.SaveLoadManager.GetAllEditorSaveDatas());
            BackToMainMenu();
        }

        [Fact]
        public void QuitEndsTheLoop()
        {
            GameBoot.Ensure();
            Assert.False(Player.QuitRequested);
            float time = Time.time;
            Application.Quit();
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
        static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>A2a: the mulligan slot's rerolls and pickers, the edit controller and a stat row, each change read back.</summary>
        [Fact]
        public void RosterIsEditedBeforeStarting()
        {
            GameBoot.Ensure();
            var roster = new List<MulliganItem>();
            for (int i = 0; i < CONST.STARTING_APPRENTICES; i++)
                roster.Add(new MulliganItem { Character = CharacterGenerator.GenerateCharacter(), SpellClass = GameData.SpellClasses_Obj.FireClass, Roster = roster });
            var slot = roster[0];
            var first = slot.Character;

            var holder = new GameObject("MulliganItem");
            holder.SetActive(false);
            var view = holder.AddComponent<UIMulliganItemView>();
            view.CharacterView = new GameObject("CharacterView").AddComponent<UICharacterView>();
            view.SpellClassView = new GameObject("SpellClassView").AddComponent<UISpellClassView>();
            holder.SetActive(true);
            view.SetData(slot);
            // First fill: a fresh character with the old one's identity, the school kept.
            Assert.NotSame(first, slot.Character);
            Assert.Equal(first.ID, slot.Character.ID);
            Assert.Same(first.Face, slot.Character.Face);
            Assert.Same(GameData.SpellClasses_Obj.FireClass, slot.SpellClass);

            var before = slot.Character;
            view.RegenerateCharacter();
            Assert.NotSame(before, slot.Character);
            Assert.Equal(before.Name_TagID, slot.Character.Name_TagID);
            Assert.Same(before.Gender, slot.Character.Gender);
            Assert.Same(slot.Character, view.CharacterView.Data);

            var face = slot.Character.Face;
            Call(view, "GeneratePortrait");
            Assert.NotSame(face, slot.Character.Face);
            Assert.False(string.IsNullOrEmpty(slot.Character.Name));

            Call(view, "SelectSpellClass");
            var schools = GM.UIManager.GetForm<UIMagicSchoolSelectionForm>();
            Assert.True(schools.Visible);
            schools.SpellSchoolSelected(new SpellSchoolItem { Character = slot.Character, SpellClass = GameData.SpellClasses_Obj.FrostClass });
            Assert.Same(GameData.SpellClasses_Obj.FrostClass, slot.SpellClass);
            Assert.False(schools.Visible);

            Call(view, "SelectDrivingForce");
            var forces = GM.UIManager.GetForm<UIDrivingForceSelectionForm>();
            forces.DrivingForceSelected(2);
            Assert.Same(GameData.DrivingForces_Obj.Revenge, slot.Character.DrivingForce);

            Assert.Same(GameData.SpellClasses_Obj.FrostClass, view.SpellClassView.Data);
            // Before a game exists the apprentice has no party: the spell tree opens all the same.
            view.ShowSpellTree();
            var tree = GM.UIManager.GetForm<UISpellTreeForm>();
            Assert.True(tree.Visible);
            tree.Hide();

            // UICharacterEditController works on the character its view shows.
            var edit = holder.AddComponent<UICharacterEditController>();
            edit.CharacterView = view.CharacterView;
            var gender = slot.Character.Gender;
            face = slot.Character.Face;
            Call(edit, "OnGenderSwitchClick");
            Assert.NotSame(gender, slot.Character.Gender);
            Assert.NotSame(face, slot.Character.Face);
            Assert.Contains(GameData.CharacterNames, n => n.Name_TagID == slot.Character.Name_TagID && (n.Gender == slot.Character.Gender || n.Gender == Dictionary.Gender_Obj.Any));
            face = slot.Character.Face;
            Call(edit, "OnFaceRollClick");
            Assert.NotSame(face, slot.Character.Face);
            Call(edit, "OnNameRollClick");
            Assert.False(string.IsNullOrEmpty(slot.Character.Name));

            // A stat row reports its stat type to its owner on + and -.
            var rowObject = new GameObject("StatRow");
            rowObject.SetActive(false);
            var row = rowObject.AddComponent<UIStatSpecializationEdit>();
            row.StatView = new GameObject("StatView").AddComponent<UIStatView>();
            row.AddButton = new GameObject("Add").AddComponent<UnityEngine.UI.Button>();
            row.SubButton = new GameObject("Sub").AddComponent<UnityEngine.UI.Button>();
            rowObject.SetActive(true);
            var stat = slot.Character.GetStat(GameData.Stats.First());
            row.StatView.SetData(stat);
            var clicks = new List<string>();
            row.OnAdd = t => clicks.Add("+" + t.ID);
            row.OnSub = t => clicks.Add("-" + t.ID);
            row.AddButton.onClick.Invoke();
            row.SubButton.onClick.Invoke();
            Assert.Equal(new[] { "+" + stat.Type.ID, "-" + stat.Type.ID }, clicks);
            Object.Destroy(holder);
            Object.Destroy(rowObject);
            Player.Frame();
        }

        /// <summary>A2b: the older new-game form makes a fresh game and its apprentices, and its start button opens the first chapter.</summary>
        [Fact]
        public void OlderNewGameFormStartsTheCampaign()
        {
            GameBoot.Ensure();
            var form = GM.UIManager.CreateForm<UICreateNewGameForm>();
            Assert.NotNull(SM.Game);
            var characters = (List<Character>)typeof(UICreateNewGameForm).GetField("_generatedCharacters", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
            Assert.Equal(CONST.STARTING_APPRENTICES, characters.Count);
            Assert.True(form.StartCampaignButton.Button.interactable);
            form.Show();
            form.StartCampaignButton.onClick.Invoke();
            Assert.False(form.Visible);
            bool started = Player.RunUntil(() =>
            {
                var intro = GM.UIManager.GetForm<UIChapterIntroForm>();
                if (intro != null && intro.Visible)
                    intro.Hide();
                return GM.IsMapActive() && SM.GameLogic.CurrentState is PlayerTurnState && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning;
            }, 600);
            Assert.True(started, $"{SM.GameLogic?.CurrentState} running={SM.GameLogic?.IsRunning}");
            Assert.Equal(characters, SM.Game.PlayerParty.Members.OfType<Character>().ToList());
            BackToMainMenu();
        }
    }
}
