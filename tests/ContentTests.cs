using System.Collections;
using System.Linq;
using System.Reflection;
using Cards;
using CommandTerminal;
using LogicEngine;
using VALSAFEN;
using Xunit;
using Player = UnityEngine.StandIn.Player;
using static GameTests.GameBoot;

namespace GameTests
{
    public class ContentTests
    {
        [Fact]
        public void TheShippedStaticSetLoadsOnceWithoutAnError()
        {
            GameBoot.Ensure();
            var empty = typeof(GameData).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => typeof(IList).IsAssignableFrom(p.PropertyType))
                .Where(p => !(p.GetValue(null) is IList list) || list.Count == 0)
                .Select(p => p.Name).ToList();
            Assert.Empty(empty.Except(new[] { "EncounterRolls", "RandomEE" }));

            // InitValues named the objects by index; AfterInitValues put each food in its group, once.
            Assert.False(string.IsNullOrEmpty(GameData.Seasons_Obj.MaidenMoon.EditorObjectName));
            Assert.All(GameData.Food, f => Assert.Single(f.Groups, GameData.ItemGroups_Obj.Food));
            Assert.Empty(GameBoot.BootErrors);
        }

        /// <summary>
        /// The second chapter's quest (Broodmother) needs the player's action (RequiresAction). The first
        /// chapter ends by the terminal's FinishMap; the Spire's Map button and the campaign form start the second,
        /// whose quest can complete at once (its goal's Value is 0): its notice shows its texts, and the notice's
        /// Complete button completes it.
        /// </summary>
        [Fact]
        public void AQuestThatNeedsThePlayersActionCompletesFromItsNotice()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            Terminal.Shell.RunCommand("FinishMap");
            Assert.True(Player.RunUntil(() => SM.GameLogic.CurrentState is CampaignState && SM.GameLogic.Commands.Count == 0 && !SM.GameLogic.IsRunning, 600));
            Click(GM.UIManager.GetForm<VALSAFEN.UI.UISpireMasterChamberForm>(), "MapButton");
            var campaign = GM.UIManager.GetForm<VALSAFEN.UI.UICampaignForm>();
            Player.Frame();
            Click(campaign.CampaignMapGroup.GetView(GameData.CampaignMaps_Obj.Chapter2));
            Click(campaign.StartMapButton);
            UIQuestCanCompleteNotification notice = null;
            Assert.True(Player.RunUntil(() =>
            {
                var intro = GM.UIManager.GetForm<UIChapterIntroForm>();
                if (intro != null && intro.Visible)
                    intro.Hide();
                return Idle() && (notice = GM.UIManager.GetForm<UIQuestCanCompleteNotification>())?.Visible == true;
            }, 600));
            var quest = SM.Game.Quests.Single(q => q.Stage == GameData.QuestStages_Obj.Broodmother);
            Assert.Same(quest, notice.QuestGoalView.Data);
            Assert.NotEmpty(notice.QuestGoalView.Name.TextMeshProUGUI.text);
            Assert.NotEmpty(notice.QuestGoalView.Description.TextMeshProUGUI.text);
            Click(notice, "CompleteButton");
            Assert.False(notice.Visible);
            Assert.Contains(quest, SM.Game.CompletedQuests);
            Assert.Empty(SM.Game.Quests);
            ShellTests.BackToMainMenu();
        }
    }
}
