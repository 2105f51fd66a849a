/*
 * Serializable save summary holding the game version, chapter ID and round count, copied from a
 * Game.
 */
using LogicEngine;
using Sirenix.OdinInspector;
using System;

namespace VALSAFEN.UI
{
    [Serializable]
    public class GameInfo
    {
        public string Version;
        public long ChapterID;
        public int Rounds;

        public GameInfo()
        {

        }

        public GameInfo(Game game)
        {
            Version = game.Version;
            // The chapter is taken from the current map's campaign map, else from the last
            // completed campaign map, else from Chapter1's ID.
            ChapterID = game.Map?.Settings?.CampaignMap?.ID ?? game.Campaign.GetLastMapComplete()?.ID ?? GameData.CampaignMaps_Obj.Chapter1.ID;
            Rounds = game.Round;
        }
    }
}
