/*
 * On load, plays the escape encounter track whenever the current map is the tutorial map, whatever
 * tile the party is on.
 */
using LogicEngine;

namespace VALSAFEN
{
    public class Encounter_Tutorial_MusicModifier : MusicModifier
    {
        private const string musicEncounter = "Music_Encounter_Escape";

        public override void Load()
        {
            base.Load();
            
            if (IsValid())
                Play();
        }
        
        private bool IsValid()
        {
            // Unlike the other encounter modifiers, this checks the map ID only, so the party's
            // coordinate plays no part in it.
            return SM.Game.Map.ID == TutorialManager.TutorialMapID;
        }
        
        public void Play()
        {
            GM.AudioManager.ResumeBGM();
            GM.AudioManager.PlayBGM(musicEncounter);
        }

    }
}
