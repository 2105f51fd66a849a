/*
 * On load, plays the Weaver Forest encounter track when the party's tile has the C2WeaverForest
 * music ID and either no completed quest goal is at the Broodmother stage, or one is and the
 * WeaverQueenKilled marker exists.
 */
using LogicEngine;

namespace VALSAFEN
{
    public class Encounter_WeaverForest_MusicModifier : MusicModifier
    {
        private const string musicEncounter = "Music_Encounter_WeaverForest";

        public override void Load()
        {
            base.Load();
            
            if (IsValid())
                Play();
        }
        
        private bool IsValid()
        {
            bool inForest = MapUtils.CoordData(SM.Game.PlayerParty.Coord).Music == GameData.Music_Obj.C2WeaverForest.ID;
            bool asleep = QueenAsleep();
            bool notKilled = QueenNotKilled();
            // This reduces to inForest && (asleep || !notKilled), the exact opposite within the
            // forest of the queen modifier's test, so exactly one of the two plays there. Example:
            // Broodmother completed, no kill marker gives asleep false and notKilled true, so this
            // returns false.
            return inForest && (asleep || (!asleep && !notKilled));
        }

        private bool QueenAsleep()
        {
            // Returns false as soon as any completed goal reaches the Broodmother stage; with no
            // completed quests it returns true.
            foreach (QuestGoal goal in SM.Game.CompletedQuests)
            {
                if (goal.Stage == GameData.QuestStages_Obj.Broodmother)
                    return false;
            }
            
            return true;
        }

        private bool QueenNotKilled()
        {
            // Compares markers by equality; if the collection is empty, the queen counts as not
            // killed.
            foreach (StoryMarker marker in SM.Game.MarkerSystem.Markers)
            {
                if (marker == GameData.StoryMarkers_Obj.WeaverQueenKilled)
                    return false;
            }
            return true;
        }

        public void Play()
        {
            GM.AudioManager.ResumeBGM();
            GM.AudioManager.PlayBGM(musicEncounter);
        }

    }
}
