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

        [Fact]
        public void ACommandQueuedFromACallbackRunsOnALaterFrame()
        {
            GameBoot.Ensure();
            new Game();
            GM.EventManager.OnGameDataLoaded?.Invoke();
            bool ran = false;
            SM.GameLogic.IsPaused = true;
            SM.GameLogic.AddCommand(new SimpleActionCommand(() => ran = true));
            Assert.False(ran);
            SM.GameLogic.IsPaused = false;
            Player.RunFrames(2);
            Assert.True(ran);
        }
    }
}
