/*
 * A music modifier that starts the default map music once loaded.
 */
using LogicEngine;
using UnityEngine;
using UnityEngine.Networking;

namespace VALSAFEN
{
    internal class DefaultMusicModifier : MusicModifier
    {
        public override void Load()
        {
            // The base load runs first, then the default music starts.
            base.Load();
            
            GM.AudioManager.PlayDefaultMapMusic();
        }
    }
}
