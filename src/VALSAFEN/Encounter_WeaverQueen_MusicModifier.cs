/*
 * On load, plays the queen encounter track only inside the C2WeaverForest music zone, and only
 * when a completed quest goal is at the Broodmother stage and the WeaverQueenKilled marker is
 * absent.
 */
using LogicEngine;

namespace VALSAFEN
{
    public class Encounter_WeaverQueen_MusicModifier : MusicModifier
    {
        private const string musicEncounter = "Music_Encounter_Queen";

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
            // Example: Broodmother goal completed gives asleep false; no kill marker gives
            // notKilled true, so the queen track plays. Once the marker is added, notKilled is
            // false and the Weaver Forest modifier takes over.
            return inForest && !asleep && notKilled;
        }

        private bool QueenAsleep()
        {
            // False as soon as any completed goal has the Broodmother stage; true when no such
            // goal exists, including when the list is empty.
            foreach (QuestGoal goal in SM.Game.CompletedQuests)
            {
                if (goal.Stage == GameData.QuestStages_Obj.Broodmother)
                    return false;
            }
            
            return true;
        }

        private bool QueenNotKilled()
        {
            // Stops at the first matching marker; an empty marker list leaves the result true.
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
