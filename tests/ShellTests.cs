using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cards;
using LogicEngine;
using UnityEngine;
using Player = UnityEngine.StandIn.Player;
using VALSAFEN;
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

            bool saved = false;
            System.Action onSaved = () => saved = true;
            GM.EventManager.OnGameSaveComplete += onSaved;
            GM.SaveLoadManager.Save("shell-test");
            Assert.True(Player.RunUntil(() => saved, 600));
            GM.EventManager.OnGameSaveComplete -= onSaved;

            var save = GM.SaveLoadManager.GetAllSaveDatas().First(s => s.Name == "shell-test");
            var before = SM.Game;
            GM.SaveLoadManager.Load(save);
            Assert.True(Player.RunUntil(() => SM.Game != null && SM.Game != before && GM.IsGameActive() && SM.Game.Map != null, 600));
            Assert.Equal(mapId, SM.Game.Map.ID);
            Assert.Equal(members, SM.Game.PlayerParty.Members.OfType<Character>().Select(c => c.Name).ToList());
            BackToMainMenu();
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
    }
}
