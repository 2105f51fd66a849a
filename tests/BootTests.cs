/*
 * Boots the game through GameBoot.Ensure and checks that the content, the game manager and the
 * main menu form are ready. It then checks that a command queued while the game logic is paused
 * does not run on unpause alone, and runs only once frames are pumped.
 */
using Cards;
using LogicEngine;
using Player = UnityEngine.StandIn.Player;
using VALSAFEN;
using VALSAFEN.UI;
using Xunit;

namespace GameTests
{
    public class BootTests
    {
        [Fact]
        public void BootLoadsStaticContentAndShowsTheMainMenu()
        {
            GameBoot.Ensure();
            Assert.True(GM.GameManager.IsLoaded);
            Assert.NotEmpty(GameData.Items);
            Assert.NotNull(GameData.NewCharacters_Obj.DefaultCharacter);
            Assert.True(CONST.STARTING_APPRENTICES > 0);
            Assert.NotNull(GM.UIManager.GetForm<UIMainMenuForm>());
        }

        /// <summary>A command added while the logic is paused runs on a later frame, pumped by GameManager (no Execute call).</summary>
        [Fact]
        public void ACommandQueuedFromACallbackRunsOnALaterFrame()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            bool ran = false;
            SM.GameLogic.IsPaused = true;
            SM.GameLogic.AddCommand(new SimpleActionCommand(() => ran = true));
            Assert.False(ran);
            SM.GameLogic.IsPaused = false;
            // Unpausing does not run the queue at once. The command waits for a frame, so ran is
            // still false here.
            Assert.False(ran);
            // RunUntil must see ran set within its limit of 10, or it returns false and the assert
            // fails.
            Assert.True(Player.RunUntil(() => ran, 10));
            // Returning to the main menu leaves the shell where the next test's StartNewGame
            // expects it.
            ShellTests.BackToMainMenu();
        }
    }
}
