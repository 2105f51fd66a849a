/*
 * Picks background music from quest and story progress. On Load it chooses a track and plays it,
 * and it chooses and plays again each time the player party arrives somewhere, until Unload
 * removes that handler.
 */
using LogicEngine;

namespace VALSAFEN
{
    public class WeaverForest_MusicModifier : MusicModifier
    {
        private AudioDataObject _music;

        private const string musicGlobalMap = "Music_Global_Map";
        private const string musicMapWeaverForest = "Music_Map_Weaver_Forest";
        private const string musicMapWeaverQueen = "Music_Map_Weaver_Queen";

        public override void Load()
        {
            base.Load();

            _music = GetMusic();

            Play();

            MoveToState.OnArrivePlayer += OnArrive;
        }

        private AudioDataObject GetMusic()
        {
            // The boss phase starts once a completed quest is at the Broodmother stage and ends
            // when the WeaverQueenKilled marker exists. Example: with Broodmother done and no
            // marker, the queen track plays; once the marker is set, the hex music returns.
            bool preBossFight = false;
            foreach (QuestGoal questGoal in SM.Game.CompletedQuests)
            {
                if (questGoal.Stage == GameData.QuestStages_Obj.Broodmother)
                {
                    preBossFight = true;
                    break;
                }
            }
            
            if (preBossFight)
            {
                foreach (StoryMarker storyMarker in SM.Game.MarkerSystem.Markers)
                {
                    if (storyMarker == GameData.StoryMarkers_Obj.WeaverQueenKilled)
                    {
                        preBossFight = false;
                        break;
                    }
                }
            }

            if (!preBossFight)
            {
                // Outside that phase, music comes from the data of the hex under the player party,
                // so it can change on each arrival.
                return GM.AudioManager.GetMusicAudioData(MapUtils.CoordData(SM.Game.PlayerParty.Coord).Music);
            }
            
            return GM.AudioManager.GetAudioDataObject(musicMapWeaverQueen);
        }

        public override void Unload()
        {
            base.Unload();

            // Removing the handler here balances the one added in Load, so arrivals after Unload
            // no longer change the music.
            MoveToState.OnArrivePlayer -= OnArrive;
        }

        public void OnArrive(HexCoord coord)
        {
            _music = GetMusic();
            
            Play();
        }

        public void Play()
        {
            GM.AudioManager.PlayBGM(_music);
        }

        private AudioDataObject GetMusicByCoord(HexCoord coord)
        {
            // The queen track is chosen when any AI party has a WeaverQueen member. Otherwise,
            // hexes above half the map height get the forest track: with SizeY 20, Y 11 and up
            // gives the forest track and Y 10 gives the global map track.
            bool isBoss = SM.Game.Map.AIParties.Find(party => party.Members.Find(member => (member as Creature).Type == GameData.Creatures_Obj.WeaverQueen) != null) != null;

            AudioDataObject audioDataObject = GM.AudioManager.GetAudioDataObject(musicGlobalMap); 
            
            if (isBoss)
            {
                audioDataObject = GM.AudioManager.GetAudioDataObject(musicMapWeaverQueen);
            } 
            else if (coord.Y > SM.Game.Map.SizeY / 2)
            {
                audioDataObject = GM.AudioManager.GetAudioDataObject(musicMapWeaverForest);
            }

            return audioDataObject;
        }
    }
}
