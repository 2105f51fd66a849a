/*
 * Music modifier that plays the background track set for the player party's current map cell when
 * loaded, and again each time the player arrives somewhere, until unloaded.
 */
using LogicEngine;
namespace VALSAFEN
{
    public class Swamp_MusicModifier: MusicModifier
    {
        private AudioDataObject _music;

        public override void Load()
        {
            base.Load();

            _music = GetMusic();
            
            Play();
            MoveToState.OnArrivePlayer += OnArrive;
        }

        AudioDataObject GetMusic()
        {
            return GM.AudioManager.GetMusicAudioData(MapUtils.CoordData(SM.Game.PlayerParty.Coord).Music);
        }

        void Play()
        {
            GM.AudioManager.PlayBGM(_music);
        }

        public override void Unload()
        {
            base.Unload();
            // Removes the handler added in Load, so arrivals after unloading no longer change the
            // music.
            MoveToState.OnArrivePlayer -= OnArrive;
        }

        public void OnArrive(HexCoord coord)
        {
            _music = GetMusic();
            Play();
        }
    }
}
