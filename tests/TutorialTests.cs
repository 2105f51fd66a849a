using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using UnityEngine;
using Player = UnityEngine.StandIn.Player;
using VALSAFEN;
using VALSAFEN.UI;
using Xunit;

namespace GameTests
{
    /// <summary>A4: the tutorial, from the main menu's handler.</summary>
    public class TutorialTests
    {
        [Fact]
        public void TutorialButtonLoadsTheTutorialMapAndStartsTheFirstScenario()
        {
            GameBoot.Ensure();
            bool askFlag = GM.UserConfigManager.GetFlag("DO_NOT_ASK_TUTORIAL_START");
            bool consumeFlag = GM.UserConfigManager.GetFlag("DO_NOT_SHOW_CONSUMTION_CONFIRMATION");
            var errors = new List<string>();
            Application.LogCallback record = (text, trace, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception)
                    errors.Add(text + " @ " + trace);
            };
            Application.logMessageReceived += record;
            GM.UIManager.GetForm<UIMainMenuForm>().OnTutorialClick();
            bool started = Player.RunUntil(() => GM.TutorialManager.Tutorial?.Current != null
                && GM.TutorialManager.Tutorial.Current != GM.TutorialManager.Tutorial.Scenarios[0], 600);
            Application.logMessageReceived -= record;
            Assert.True(started, string.Join("\n", errors.Distinct().Take(5)));
            Assert.Equal(TutorialManager.TutorialMapID, SM.Game.Map.ID);
            // The first scenario has played: it turned the consumption confirmation back on.
            Assert.False(GM.UserConfigManager.GetFlag("DO_NOT_SHOW_CONSUMTION_CONFIRMATION"));
            Assert.True(GM.UserConfigManager.GetFlag("DO_NOT_ASK_TUTORIAL_START"));
            ShellTests.BackToMainMenu();
            Assert.Null(GM.TutorialManager.Tutorial);
            GM.UserConfigManager.SetFlag("DO_NOT_ASK_TUTORIAL_START", askFlag);
            GM.UserConfigManager.SetFlag("DO_NOT_SHOW_CONSUMTION_CONFIRMATION", consumeFlag);
        }
    }
}
