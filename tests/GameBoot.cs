using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LogicEngine;
using UnityEngine;
using VALSAFEN;
using Xunit;

// The game is one static world (GM), so the tests share one boot and run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    /// <summary>Boots the game once, the way the start program does, on the shipped content.</summary>
    public static class GameBoot
    {
        static bool booted;

        public static string Persistent { get; } = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

        /// <summary>The errors and exceptions the game logged while it booted.</summary>
        public static List<string> BootErrors { get; } = new List<string>();

        public static void Ensure()
        {
            if (booted)
                return;
            booted = true;
            Application.LogCallback record = (text, trace, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception)
                    BootErrors.Add(text);
            };
            Application.logMessageReceived += record;
            string content = Environment.GetEnvironmentVariable("GAME_CONTENT")
                ?? Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../content"));
            Program.Boot(content, Persistent);
            Application.logMessageReceived -= record;
        }

        /// <summary>
        /// The player's click on a view: a pointer click on the Button on its object, or on its child at this path,
        /// which a hidden or unavailable button refuses.
        /// </summary>
        public static void Click(Component view, string path = null)
        {
            var button = (path == null ? view.transform : view.transform.Find(path)).GetComponent<UnityEngine.UI.Button>();
            Assert.True(button != null, view.name + " has no button " + path);
            Assert.True(button.IsActive() && button.IsInteractable(), view.name + " can't be clicked " + path);
            button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
        }

        /// <summary>The player's Escape key, as InputManager reports it: HotkeyManager closes the active form.</summary>
        public static void Escape() => GM.InputManager.OnKeyPress?.Invoke(KeyCode.Escape);

        /// <summary>The player's turn on the map, with no command queued or running.</summary>
        public static bool Idle() => SM.GameLogic.CurrentState is PlayerTurnState && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning;

        /// <summary>The battle's player phase, with no command queued or running.</summary>
        public static bool BattleIdle() => Cards.CardBattleState.instance?.CurrentPhase is Cards.PlayerPhase && SM.GameLogic.CanAddUserCommand() && !SM.GameLogic.IsRunning;

        /// <summary>
        /// A story started as the StartStory ability starts it, played through the story form's buttons: Next up to its
        /// choice line, the choice that leads to next, Next again, then Finish.
        /// </summary>
        public static void PlayStory(Story story, BaseStoryLine next)
        {
            SM.GameLogic.AddCommand(new StartStoryCommand(story));
            UIStoryForm form = null;
            Assert.True(UnityEngine.StandIn.Player.RunUntil(() => (form = GM.UIManager.GetForm<UIStoryForm>())?.Visible == true, 120));
            for (int i = 0; i < 50 && form.NextButton.activeSelf; i++)
                Click(form.NextButton.transform);
            var choiceView = form.LineEntries.GetComponentInChildren<UIChoiceLineView>();
            Click(choiceView.ChoiceGroupView.GetView(choiceView.Data.Choices.Single(c => c.NextLine == next)));
            for (int i = 0; i < 50 && form.NextButton.activeSelf; i++)
                Click(form.NextButton.transform);
            Click(form.FinishButton.transform);
        }

        /// <summary>A game made as MainLogic.CreateGame makes it, without a map; returns its first apprentice.</summary>
        public static Character NewGame()
        {
            Ensure();
            MainLogic.CreateGame(new NewGameData());
            SM.GameLogic.Init();
            return SM.Game.PlayerParty.Members.OfType<Character>().First();
        }
    }
}
