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

        /// <summary>A story started as the StartStory ability starts it, played through the story form to the choice leading to next.</summary>
        public static void PlayStory(Story story, BaseStoryLine next)
        {
            SM.GameLogic.AddCommand(new StartStoryCommand(story));
            PlayStoryForm(next: next);
        }

        /// <summary>
        /// The story the form shows, played by its buttons once the notices that hold it are closed (Escape): Next, line by
        /// line as the player reads it so each line's commands run, the choice with this text or leading to this line,
        /// Finish. Returns the story the form showed.
        /// </summary>
        public static Story PlayStoryForm(string choice = null, BaseStoryLine next = null)
        {
            UIStoryForm form = null;
            Assert.True(UnityEngine.StandIn.Player.RunUntil(() =>
            {
                CloseNotices();
                return (form = GM.UIManager.GetForm<UIStoryForm>())?.Visible == true;
            }, 600), SM.GameLogic.CurrentState + " " + GameLogic.CurrentCommand);
            var story = StoryPlayerOf(form).CurrentStory as Story;
            for (int i = 0; i < 60 && !form.FinishButton.activeSelf; i++)
            {
                var view = form.LineEntries.GetComponentsInChildren<UIChoiceLineView>().SingleOrDefault();
                if (!form.NextButton.activeSelf && view != null)
                    Click(view.ChoiceGroupView.GetView(view.Data.Choices.Single(c => choice != null ? TagValues.GetValue(c.Description_TagID) == choice : c.NextLine == next)));
                else
                    Click(form.NextButton.transform);
                UnityEngine.StandIn.Player.RunUntil(() => SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 120);
            }
            Click(form.FinishButton.transform);
            UnityEngine.StandIn.Player.RunUntil(() => SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 600);
            return story;
        }

        /// <summary>The story form's player, which knows the story it plays.</summary>
        public static StoryPlayer StoryPlayerOf(UIStoryForm form) =>
            (StoryPlayer)typeof(UIStoryForm).GetField("_storyPlayer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);

        /// <summary>The notices the days and quests queue, closed as the player closes them (Escape).</summary>
        public static void CloseNotices()
        {
            for (int i = 0; i < 5 && GM.UIManager.ActiveForms.LastOrDefault() is VALSAFEN.UI.UIForm top && top.GetType().Name.EndsWith("Notification"); i++)
                Escape();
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
