/*
 * On load, plays the Elderwood encounter track if the party's current tile is tagged with the
 * C3WeaverForest music ID; otherwise nothing changes.
 */
using LogicEngine;

namespace VALSAFEN
{
    public class Encounter_C3WeaverForest_MusicModifier : MusicModifier
    {
        private const string musicEncounter = "Music_Encounter_Elderwood";

        public override void Load()
        {
            base.Load();
            
            if (IsValid())
                Play();
        }
        
        private bool IsValid()
        {
            // Compares the tile's music ID only, so every tile given that music ID counts,
            // wherever it lies on the map.
            return MapUtils.CoordData(SM.Game.PlayerParty.Coord).Music == GameData.Music_Obj.C3WeaverForest.ID;
        }
        
        public void Play()
        {
            GM.AudioManager.ResumeBGM();
            GM.AudioManager.PlayBGM(musicEncounter);
        }

    }
}
