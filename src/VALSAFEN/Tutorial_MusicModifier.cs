/*
 * Music modifier that, once its base Load runs, starts the fixed tutorial map track as background
 * music.
 */
namespace VALSAFEN
{
    class Tutorial_MusicModifier : MusicModifier
    {
        private const string tutorialMusic = "Music_Map_Tutorial";

        public override void Load()
        {
            base.Load();
            Play();
        }

        private void Play()
        {
            GM.AudioManager.PlayBGM(tutorialMusic);
        }
    }
}
