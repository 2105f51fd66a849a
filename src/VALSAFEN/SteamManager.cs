/*
 * Starts the Steam client on construction and answers DLC and achievement questions for the game.
 * Construction runs Init, which starts Steam with the release app ID and hooks the stats callback,
 * then runs an empty DLC setup step. DLC ownership comes from Steam, while per-DLC and per-content
 * enable switches are stored as user config flags under keys built from the DLC ID and content
 * name, with an event raised after each change. When Steam delivers user stats, every achievement
 * recorded as completed in the user config is triggered on Steam again.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using LogicEngine;
using Steamworks;
using Steamworks.Data;
using UnityEngine;

namespace VALSAFEN
{
    public class SteamManager
    {
        public static uint AppId_DEMO = 1647380;
        public static uint AppId_PROLOGUE = 929340;
        public static uint AppId_LEA = 1191500;
        public static uint AppId_RELEASE = 637050;
        /// <summary>
        /// AppId reads the release ID; the other app ID fields are not read in this class.
        /// </summary>
        public uint AppId => AppId_RELEASE;

        /// <summary>
        /// A new list is built on each read, so changing the returned list does not change what
        /// later reads get; it holds the single supporter DLC.
        /// </summary>
        public List<int> DLCList => new List<int>() { DLC_Support_Developer };
        public Action<int, bool> OnDLCActivation;
        public Action<int, string, bool> OnDLCContentActivation;
        
        public static readonly int DLC_Support_Developer = 1774730;
        public static DLC_Support_Developer_Content DLC_Support_Developer_Content = new DLC_Support_Developer_Content();
        public SteamManager()
        {
            Init();
        }

        void Init()
        {
            StartSteam();
            DLCInit();
        }

        void DLCInit()
        {
        }

        /// <summary>
        /// Check if the current user have access to a DLC
        /// </summary>
        public bool GetActiveDLC(int id)
        {
            if (!SteamClient.IsValid) 
                return false;
            return SteamApps.IsDlcInstalled(id);
        }

        /// <summary>
        /// Enable or disable a specific DLC
        /// </summary>
        public void SetActiveDLC(int id, bool active)
        {
            // The key is "DLC" followed by the ID, e.g. id 1774730 gives DLC1774730; subscribers
            // are told after the flag is stored.
            GM.UserConfigManager.SetFlag("DLC" + id, active);
            OnDLCActivation?.Invoke(id, active); 
        }

        /// <summary>
        /// Enable or disable a specific content of a DLC
        /// </summary>
        public void SetActiveDLC_Content(int dlc, string content, bool active)
        {
            // The key joins the DLC ID and content name with an underscore, e.g.
            // DLC1774730_Menu_Background, the same key GetActiveDLC_Content reads.
            GM.UserConfigManager.SetFlag("DLC" + dlc + "_" + content, active);
            OnDLCContentActivation?.Invoke(dlc, content, active);
        }

        /// <summary>
        /// Check if a specific content of a DLC is enabled; enabled by default when the DLC is installed
        /// </summary>
        public bool GetActiveDLC_Content(int dlc, string content)
        {
            if (!GetActiveDLC(dlc))
                return false;
            // With the DLC not installed or Steam not valid the answer is false whatever the flag
            // says; with the DLC installed and no flag stored, it is true.
            if (!GM.UserConfigManager.HasFlag("DLC" + dlc + "_" + content))
                return true;
            return GM.UserConfigManager.GetFlag("DLC" + dlc + "_" + content);
        }

        [CanBeNull]
        public List<string> GetDLCContent(int dlc)
        {
            // Only the supporter DLC has a content list; any other ID gets an empty list rather
            // than null.
            if (DLC_Support_Developer_Content.DLC_ID == dlc)
            {
                return DLC_Support_Developer_Content.Content;
            }
            return new List<string>();
        }

        /// <summary>
        /// Check if the current user have access to a DLC
        /// </summary>
        public bool HasDLC(int id)
        {
            if (!SteamClient.IsValid) 
                return false;
            return SteamApps.IsDlcInstalled(id);
        }

        void StartSteam()
        {

            if (AppId == 0)
            {
                throw new System.Exception("You need to set the AppId to your game");
            }

            // Passing true turns on asynchronous callback dispatch in Facepunch.Steamworks, so
            // stats callbacks arrive without a manual callback loop.
            SteamClient.Init(AppId, true);
            SteamUserStats.OnUserStatsReceived += OnUserStatsReceived;
            
        }

        private void OnUserStatsReceived(SteamId id, Result result)
        {
            var achievements = GM.UserConfigManager.GetAchievements();
            // The Steam ID and result arguments are ignored; this replay runs on every stats
            // callback.
            achievements.CompletedAchievements.ForEach(achievementId =>
            {
                Achievement achievement = new Achievement(achievementId);
                achievement.Trigger(true);
            });
        }
        public void TriggerAchievement(string achievementId)
        {
            if (!SteamClient.IsValid) return;
            // Returns quietly when Steam is not valid or the ID is null or empty, so callers need
            // no checks of their own.
            if (achievementId.IsNullOrEmpty()) return;
            
            Achievement achievement = new Achievement(achievementId);
            achievement.Trigger();
        }

    }
}
