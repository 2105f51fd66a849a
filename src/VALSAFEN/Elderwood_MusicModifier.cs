/*
 * Plays the music assigned to the party's current map tile when loaded, then looks it up again and
 * replays it on every player arrival until unloaded.
 */
using LogicEngine;
using UnityEngine;

namespace VALSAFEN
{
    public class Elderwood_MusicModifier : MusicModifier
    {
        private AudioDataObject _music;
        
        public override void Load()
        {
            base.Load();

            _music = GetMusic();
            Play();
            
            // Subscribed only after the first Play; Unload removes this handler, so each Load
            // needs a matching Unload or arrivals trigger the replay more than once.
            MoveToState.OnArrivePlayer += OnArrive;
        }
        
        private AudioDataObject GetMusic()
        {
            return GM.AudioManager.GetMusicAudioData(MapUtils.CoordData(SM.Game.PlayerParty.Coord).Music);
        }

        private void Play()
        {
            GM.AudioManager.PlayBGM(_music);
        }
        
        public override void Unload()
        {
            base.Unload();
            
            MoveToState.OnArrivePlayer -= OnArrive;
        }

        public void OnArrive(HexCoord coord)
        {
            _music = GetMusic();
            Play();
        }
        
    }
}
