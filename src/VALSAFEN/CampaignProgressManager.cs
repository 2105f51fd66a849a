/*
 * Drives campaign progress from game commands and state starts. Completing a chapter map clears
 * the spire's rooms and queues commands that rebuild the rooms of every chapter up to that one. It
 * also takes chapter items from the party and stores notices in SpireQueue. Those notices go to
 * the command queue the next time a CampaignState starts, after which the queue is cleared and the
 * flag reset. Starting a campaign map queues the chapter intro form and adds that chapter's
 * quests.
 */
using System.Collections.Generic;
using Cards;
using LogicEngine;
using VALSAFEN.UI;

namespace VALSAFEN
{
    public class CampaignProgressManager
    {
        /// <summary>
        /// Stops the handlers being subscribed twice when Init is called again after construction.
        /// </summary>
        private bool isInit;
        public CampaignProgressManager()
        {
            Init();
        }

        public void Init()
        {
            if (isInit) return;
            GameLogic.OnCommandExecute += OnCommandExecute;
            GM.EventManager.OnStateStart += OnStateStart;
            isInit = true;
        }

        private void OnCommandExecute(ICommand command)
        {
            switch (command)
            {
                case CompleteMapCommand cmc:
                    OnCompleteMap(cmc);
                    break;
                case StartCampaignMapCommand scmc:
                    OnStartCampaignMap(scmc);
                    break;
            }
        }

        private void OnStateStart(State state)
        {
            switch (state)
            {
                case CampaignState campaignState:
                    OnCampaignStateStart(campaignState);
                    break;
            }
        }

        /// <summary>
        /// SpireQueue is null until a map is completed, but the flag is only set together with a
        /// new list, so the ForEach never meets null.
        /// </summary>
        private void OnCampaignStateStart(CampaignState state)
        {
            if (NeedToIssueSpireCommands)
            {
                // Commands go to the game logic queue in their stored order.
                SpireQueue.ForEach(cmd => SM.GameLogic.AddCommand(cmd));
                SpireQueue.Clear();
                NeedToIssueSpireCommands = false;
            }
        }

        private bool NeedToIssueSpireCommands = false;
        private List<ICommand> SpireQueue;
        /// <summary>
        /// Each room is created inside a command, so it appears when the game logic runs that
        /// command, not during this call.
        /// </summary>
        void BuildingsAfterC1()
        {
            SM.GameLogic.AddCommand(new SimpleActionCommand(() =>
            {
                SM.Game.Spire.Rooms.Add(SM.Game.Spire.CreateRoom(GameData.Rooms_Obj.AltarOfRestoration,
                    new DoubleInt(-1, 0)));
            }));

            SM.GameLogic.AddCommand(new SimpleActionCommand(() =>
            {
                SM.Game.Spire.Rooms.Add(SM.Game.Spire.CreateRoom(GameData.Rooms_Obj.Scriptorium,
                    new DoubleInt(1, 0)));
            }));

            SM.GameLogic.AddCommand(new SimpleActionCommand(() =>
            {
                SM.Game.Spire.Rooms.Add(SM.Game.Spire.CreateRoom(GameData.Rooms_Obj.LivingQuarters,
                    new DoubleInt(1, 1)));
            }));

            SM.GameLogic.AddCommand(new SimpleActionCommand(() =>
            {
                SM.Game.Spire.Rooms.Add(SM.Game.Spire.CreateRoom(GameData.Rooms_Obj.Beacon, new DoubleInt(0, 3)));
            }));
        }

        void BuildingsAfterC2()
        {
            SM.GameLogic.AddCommand(new SimpleActionCommand(() =>
            {
                SM.Game.Spire.Rooms.Add(SM.Game.Spire.CreateRoom(GameData.Rooms_Obj.CavernOfResurrection,
                    new DoubleInt(-1, -2)));
            }));
        }

        void BuildingsAfterC3()
        {
            SM.GameLogic.AddCommand(new SimpleActionCommand(() =>
            {
                SM.Game.Spire.Rooms.Add(SM.Game.Spire.CreateRoom(GameData.Rooms_Obj.Orangerie,
                    new DoubleInt(-1, 1)));
            }));
        }

        /// <summary>
        /// Each branch clears the rooms and replays the builders cumulatively: chapter 1 adds four
        /// rooms, chapter 2 five, chapter 3 six. Any other map sets the flag with an empty queue,
        /// so the next campaign start issues nothing.
        /// </summary>
        private void OnCompleteMap(CompleteMapCommand command)
        {
            NeedToIssueSpireCommands = true;
            SpireQueue = new List<ICommand>();

            if (command.CampaignMap == GameData.CampaignMaps_Obj.Chapter1)
            {
                // Rooms are cleared now, while their replacements are only queued, so the spire
                // stays empty until those commands run.
                SM.Game.Spire.Rooms.Clear();
                BuildingsAfterC1();

                // The arrival story is queued ahead of the room notices, which follow in the order
                // Altar of Restoration, Scriptorium, Beacon, Living Quarters.
                SpireQueue.Add(new StartStoryCommand(GameData.Stories_Obj.C1Arrival_Story));
                SpireQueue.Add(new SimpleActionCommand(() =>
                {
                    GM.UIManager.CreateQueuedForm<UINewRoomNotificationForm>(form =>
                        ((UINewRoomNotificationForm) form).Show(GameData.Rooms_Obj.AltarOfRestoration));
                }));
                SpireQueue.Add(new SimpleActionCommand(() =>
                {
                    GM.UIManager.CreateQueuedForm<UINewRoomNotificationForm>(form =>
                        ((UINewRoomNotificationForm) form).Show(GameData.Rooms_Obj.Scriptorium));
                }));
                SpireQueue.Add(new SimpleActionCommand(() =>
                {
                    GM.UIManager.CreateQueuedForm<UINewRoomNotificationForm>(form =>
                        ((UINewRoomNotificationForm) form).Show(GameData.Rooms_Obj.Beacon));
                }));
                SpireQueue.Add(new SimpleActionCommand(() =>
                {
                    GM.UIManager.CreateQueuedForm<UINewRoomNotificationForm>(form =>
                        ((UINewRoomNotificationForm) form).Show(GameData.Rooms_Obj.LivingQuarters));
                }));
            }
            else if (command.CampaignMap == GameData.CampaignMaps_Obj.Chapter2)
            {
                SM.Game.Spire.Rooms.Clear();
                BuildingsAfterC1();
                BuildingsAfterC2();
                
                // One of each chapter item is taken from the party's inventory.
                SM.Game.PlayerParty.Inventory.RemoveItem(GameData.Items_Obj.MazeBurner, 1);
                SM.Game.PlayerParty.Inventory.RemoveItem(GameData.Items_Obj.ArachnidOfResurrection, 1);

                SpireQueue.Add(new SimpleActionCommand(() =>
                {
                    GM.UIManager.CreateQueuedForm<UINewRoomNotificationForm>(form =>
                        ((UINewRoomNotificationForm) form).Show(GameData.Rooms_Obj.CavernOfResurrection));
                }));
            }
            else if (command.CampaignMap == GameData.CampaignMaps_Obj.Chapter3)
            {
                // Nothing is queued here, so the notice queue stays empty.
                SM.Game.Spire.Rooms.Clear();
                BuildingsAfterC1();
                BuildingsAfterC2();
                BuildingsAfterC3();
                SM.Game.PlayerParty.Inventory.RemoveItem(GameData.Items_Obj.CaptiveWindArtefact, 1);
            }
        }

        /// <summary>
        /// The intro form is queued before any chapter quest, and chapter 3 adds
        /// FamiliarFace_MapModifier only when the PrisonersFreed story marker is set.
        /// </summary>
        private void OnStartCampaignMap(StartCampaignMapCommand command)
        {
            SM.GameLogic.AddCommand(new SimpleActionCommand(() =>
                {
                    GM.UIManager.CreateForm<UIChapterIntroForm>().ShowIntro(command.Map);
                }
            ));

            if (command.Map == GameData.CampaignMaps_Obj.Chapter2)
            {
                SM.GameLogic.AddCommand(new AddQuestCommand(GameData.QuestStages_Obj.Broodmother));
            }
            
            if (command.Map == GameData.CampaignMaps_Obj.Chapter3)
            {
                SM.GameLogic.AddCommand(new CreateAgonyCommand());
                SM.GameLogic.AddCommand(new AddQuestCommand(GameData.QuestStages_Obj.CaptiveWind));
                if (SM.Game.MarkerSystem.HasStoryMarker(GameData.StoryMarkers_Obj.PrisonersFreed))
                    SM.GameLogic.AddCommand(new ModifyMapCommand(GameData.MapModifications_Obj.FamiliarFace_MapModifier));
            }

            if (command.Map == GameData.CampaignMaps_Obj.Chapter4)
            {
                SM.GameLogic.AddCommand(new AddQuestCommand(GameData.QuestStages_Obj.WeightlessStone));
            }
        }
    }
}
