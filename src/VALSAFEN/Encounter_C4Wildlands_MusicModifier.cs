/*
 * On load, plays the shared Wildlands encounter track when the party's tile carries the
 * C4Wildlands music ID; any other tile leaves the current music playing.
 */
using LogicEngine;

namespace VALSAFEN
{
    public class Encounter_C4Wildlands_MusicModifier : MusicModifier
    {
        private const string musicEncounter = "Music_Encounter_Wildlands";

        public override void Load()
        {
            base.Load();
            
            if (IsValid())
                Play();
        }
        
        private bool IsValid()
        {
            // Evaluated only inside Load, so the choice reflects where the party stood when the
            // modifier was loaded.
            return MapUtils.CoordData(SM.Game.PlayerParty.Coord).Music == GameData.Music_Obj.C4Wildlands.ID;
        }
        
        public void Play()
        {
            GM.AudioManager.ResumeBGM();
            GM.AudioManager.PlayBGM(musicEncounter);
        }

    }
}
