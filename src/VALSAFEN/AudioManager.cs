/*
 * Loads sound and music data sets through Addressables, then plays effects, loops, effect
 * sequences and background music through a shared AudioController. The current track is kept in
 * _bgm and mirrored in the Playing collection. The constructor starts both loads and hooks volume
 * changes. Once sound data arrives, the stored volumes are applied, the main menu track starts and
 * the global load check runs. Map and encounter music go through MusicModifier objects built after
 * static game data loads.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using Papae.UnitySDK.Managers;
using UniRx;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using AudioSettings = Papae.UnitySDK.ScriptableObjects.AudioSettings;
using Debug = UnityEngine.Debug;

namespace VALSAFEN
{
    public class AudioManager
    {
        public const string MusicMainMenu = "Music_Main_Menu";
        public const string DefaultGlobalMapMusic = "Music_Global_Map";
        public const string SpireMusic = "Music_SpireScreen";
        public bool IsLoaded { get; set; } = false;
        /// <summary>
        /// Public and set from outside; ApplyVolume dereferences it, so it must be assigned before
        /// the sound data load completes or any volume change fires.
        /// </summary>
        public AudioController AudioController;
        private AudioDataSet _audioDataSet;
        private AudioDataObjectDataSet _musicDataSet;
        /// <summary>
        /// Track last chosen as background music; every PlayBGM call sets it, even to null or to an
        /// object with no clips.
        /// </summary>
        private AudioDataObject _bgm;
        /// <summary>
        /// Last music object chosen by PlayMapMusic, possibly null; StartMapMusic falls back to it
        /// only when it has no modifier.
        /// </summary>
        private AudioDataObject _mapMusic;
        private List<AudioDataObject> _currentSequence = new List<AudioDataObject>();
        /// <summary>
        /// Objects started by PlayLoop; a sound started twice is listed twice, and StopLoop removes
        /// one entry per call.
        /// </summary>
        private List<AudioDataObject> _loopAudioObjects = new List<AudioDataObject>();
        private Dictionary<CampaignMap, MusicModifier> _mapMusicModifiers = new Dictionary<CampaignMap, MusicModifier>();
        private List<MusicModifier> _encounterMusicModifiers = new List<MusicModifier>();
        private MusicModifier _mapMusicModifier = new DefaultMusicModifier();
        /// <summary>
        /// Started in Init and stopped when sound data arrives, so the logged time spans
        /// construction to sound data load.
        /// </summary>
        private System.Diagnostics.Stopwatch _timer = new System.Diagnostics.Stopwatch();
        /// <summary>
        /// Observable list of background music in play; PlayBGM, PauseBGM and ResumeBGM add and
        /// remove _bgm, so observers see pauses and track changes.
        /// </summary>
        public ReactiveCollection<AudioDataObject> Playing = new ReactiveCollection<AudioDataObject>();

        public AudioManager()
        {
            Init();
        }

        /// <summary>
        /// Builds the modifier tables from GameData objects, so it can only run after static data
        /// is loaded; Init either calls it at once or subscribes it to the load event.
        /// </summary>
        private void OnStaticDataLoaded()
        {
            SFXManager.Init();

            _mapMusicModifiers = new Dictionary<CampaignMap, MusicModifier>()
            {
                { GameData.CampaignMaps_Obj.Chapter1, new IntoTheWildlands_MusicModifier() },
                { GameData.CampaignMaps_Obj.Chapter2, new WeaverForest_MusicModifier() },
                { GameData.CampaignMaps_Obj.Chapter3, new Elderwood_MusicModifier() },
                { GameData.CampaignMaps_Obj.Chapter4, new Swamp_MusicModifier() }
            };

            _encounterMusicModifiers = new List<MusicModifier>()
            {
                new Encounter_Tutorial_MusicModifier(),
                new Encounter_Chase_MusicModifier(),
                new Encounter_Escape_MusicModifier(),
                new Encounter_Wildlands_MusicModifier(),
                new Encounter_C2Wildlands_MusicModifier(),
                new Encounter_WeaverForest_MusicModifier(),
                new Encounter_WeaverQueen_MusicModifier(),
                new Encounter_C3WeaverForest_MusicModifier(),
                new Encounter_Elderwood_MusicModifier(),
                new Encounter_CursedZone_MusicModifier(),
                new Encounter_C4Wildlands_MusicModifier(),
                new Encounter_Swamp_MusicModifier(),
                new Encounter_SwampBeast_MusicModifier(),
            };
        }

        void Init()
        {
            _timer.Start();
            // Only the sound data completion sets IsLoaded; the music data set may still be null
            // afterwards, so PlayMapMusic and GetMusicAudioData find no entry until it arrives.
            Addressables.LoadAssetAsync<AudioDataSet>("Assets/Addressibles/Audio_DataSet.asset").Completed += OnCompleteAudioData;
            Addressables.LoadAssetAsync<AudioDataObjectDataSet>("Assets/Addressibles/Music_DataSet.asset").Completed += OnCompleteMusicData;

            GM.UserConfigManager.OnVolumeChange += ApplyVolume;

            // Covers both orders: if game data finished loading before this manager was built, the
            // tables are filled now, otherwise when the event fires.
            if (GM.GameManager.IsLoaded)
            {
                OnStaticDataLoaded();
            }
            else
            {
                GM.EventManager.OnStaticDataLoaded += OnStaticDataLoaded;
            }
        }

        void OnCompleteMusicData(AsyncOperationHandle<AudioDataObjectDataSet> result)
        {
            _musicDataSet = result.Result;
        }

        void OnCompleteAudioData(AsyncOperationHandle<AudioDataSet> result)
        {
            _audioDataSet = result.Result;

            // The main menu track plays as soon as sound data is in, before the load status check
            // runs, at the stored volumes.
            ApplyVolume();
            PlayBGM(MusicMainMenu);
            IsLoaded = true;
            
            _timer.Stop();
            Debug.Log("Audio data loaded - " + _timer.ElapsedMilliseconds / 1000f + "s");
            
            GM.CheckDataLoadStatus();
        }

        /// <summary>
        /// Gives the user config's music and effects volumes to the controller.
        /// </summary>
        void ApplyVolume()
        {
            AudioController.MusicVolume = GM.UserConfigManager.Config.Data.MusicVolume;
            AudioController.SoundVolume = GM.UserConfigManager.Config.Data.SfxVolume;
        }

        /// <summary>
        /// Reads _audioDataSet without a null check, so it needs sound data loaded; a name with no
        /// entry, or an entry with no clips, gives false.
        /// </summary>
        public bool HasSFX(string name)
        {
            AudioDataObject dataObject = _audioDataSet.GetAudioData(name);
            return dataObject != null && !dataObject.AudioList.IsNullOrEmpty();
        }

        public void PlaySFX(string name)
        {
            AudioDataObject dataObject = _audioDataSet.GetAudioData(name);
            PlaySFX(dataObject);
        }

        public void PlayLoop(string name)
        {
            AudioDataObject dataObject = _audioDataSet.GetAudioData(name);
            PlayLoop(dataObject);
        }

        /// <summary>
        /// Null is ignored; otherwise the object starts looping and is tracked so StopAllLoops can
        /// reach it.
        /// </summary>
        public void PlayLoop(AudioDataObject audioDataObject)
        {
            if (audioDataObject != null)
            {
                audioDataObject.PlayLoop();
                _loopAudioObjects.Add(audioDataObject);
            }
        }

        public void StopLoop(string name)
        {
            AudioDataObject dataObject = _audioDataSet.GetAudioData(name);
            StopLoop(dataObject);
        }

        public void StopLoop(AudioDataObject audioDataObject)
        {
            if (audioDataObject != null)
            {
                audioDataObject.StopLoop();
                _loopAudioObjects.Remove(audioDataObject);
            }
        }

        public void PlaySFX(long id)
        {
            AudioDataObject dataObject = _audioDataSet.GetAudioData(id);
            PlaySFX(dataObject);
        }

        public void PlaySFX(AudioDataObject audioDataObject)
        {
            audioDataObject?.Play();
        }


        /// <summary>
        /// Names with no entry become null steps, which ContinueSFXSequence skips without waiting.
        /// </summary>
        public void PlaySFXSequence(List<string> names)
        {
            List<AudioDataObject> list = new List<AudioDataObject>();

            for (int i = 0; i < names.Count; i++)
            {
                list.Add(_audioDataSet.GetAudioData(names[i]));
            }

            PlaySFXSequence(list);
        }

        /// <summary>
        /// The list is kept and emptied in place rather than copied, so the caller's list ends
        /// empty, and a new call replaces any sequence still running.
        /// </summary>
        public void PlaySFXSequence(List<AudioDataObject> audioDataObjects)
        {
            _currentSequence = audioDataObjects;
            ContinueSFXSequence();
        }

        /// <summary>
        /// While steps remain, the head plays with this method as its completion callback, so steps
        /// run one after another; the last step plays without a callback. For [A, null, C]: A plays
        /// with the callback; when it ends, null is removed and skipped by direct recursion, then C
        /// plays and the sequence ends.
        /// </summary>
        public void ContinueSFXSequence()
        {
            if (_currentSequence.Count > 0)
            {
                AudioDataObject current = _currentSequence[0];
                _currentSequence.RemoveAt(0);

                if (_currentSequence.Count > 0)
                {
                    if (current != null) current.Play(ContinueSFXSequence);
                    else ContinueSFXSequence();
                }
                else
                {
                    if (current != null) current.Play();
                }
            }
        }

        public void StopAllLoops()
        {
            _loopAudioObjects.ForEach(o => o?.StopLoop());
        }

        /// <summary>
        /// The old track leaves Playing before the new one is checked. A null or clipless object
        /// still replaces _bgm but returns before the controller is called, so nothing new starts
        /// and Playing has no entry.
        /// </summary>
        public void PlayBGM(AudioDataObject audioDataObject)
        {
            AudioDataObject previous = _bgm;
            Playing.Remove(previous);
            _bgm = audioDataObject;

            if (_bgm == null || _bgm.AudioList.IsNullOrEmpty())
            {
                return;
            }

            // One clip is picked at random from the object's list each time the track starts.
            AudioController.PlayBGM(_bgm.AudioList.PickRandom(), MusicTransition.LinearFade, 2);
            Playing.Add(_bgm);

        }

        /// <summary>
        /// Pauses the controller only when _bgm is listed as playing, so a repeated pause does
        /// nothing; map ambient sound is stopped on every call.
        /// </summary>
        public void PauseBGM()
        {
            if (Playing.Contains(_bgm))
            {
                AudioController.PauseBGM();
                Playing.Remove(_bgm);
            }

            SFXManager.StopMapAmbient();
        }

        public void ResumeBGM()
        {
            if (!Playing.Contains(_bgm))
            {
                AudioController.ResumeBGM();
                Playing.Add(_bgm);
            }
        }

        public void PlayMapAmbient()
        {
            SFXManager.PlayMapAmbient();
            ChangeMapAmbient();
        }

        public void ChangeMapAmbient()
        {
            if (SM.Game.PlayerParty != null)
                SFXManager.ChangeMapAmbient(SM.Game.PlayerParty.Coord);
        }

        public void PlayBGM(string name)
        {
            PlayBGM(GetAudioDataObject(name));
        }

        public AudioDataObject GetAudioDataObject(long id)
        {
            return _audioDataSet?.GetAudioData(id);
        }

        public AudioDataObject GetAudioDataObject(string name)
        {
            return _audioDataSet?.GetAudioData(name);
        }

        public void StartEncounterMusic()
        {
            _encounterMusicModifiers.ForEach(modifier => modifier.Load());
        }

        public void StopEncounterMusic()
        {
            _encounterMusicModifiers.ForEach(modifier => modifier.Unload());
        }

        /// <summary>
        /// Unloads the running modifier first, so a missing campaign leaves map music unloaded. A
        /// chapter map switches to its table entry; any other campaign keeps the previous modifier
        /// and loads it again. The tutorial map overrides both with a new Tutorial_MusicModifier on
        /// each call.
        /// </summary>
        public void StartMapMusic()
        {
            _mapMusicModifier?.Unload();

            CampaignMap campaign = SM.Game?.Map?.Settings?.CampaignMap;

            if (campaign == null)
            {
                return;
            }

            if (_mapMusicModifiers.ContainsKey(campaign))
            {
                _mapMusicModifier = _mapMusicModifiers[campaign];
            }

            if (SM.Game.Map.ID == TutorialManager.TutorialMapID)
            {
                _mapMusicModifier = new Tutorial_MusicModifier();
            }

            if (_mapMusicModifier == null)
            {
                if (_mapMusic != null)
                {
                    PlayBGM(_mapMusic);
                }
                else
                {
                    _mapMusicModifier = new DefaultMusicModifier();
                }
            }

            _mapMusicModifier?.Load();
        }

        public void PlayDefaultMapMusic()
        {
            PlayBGM(DefaultGlobalMapMusic);
        }

        public void StartSpireMusic()
        {
            PlayBGM(SpireMusic);
        }

        public void StopMapMusic()
        {
            _mapMusicModifier.Unload();
        }

        public void PlayMainMenuMusic()
        {
            PlayBGM(MusicMainMenu);
        }

        /// <summary>
        /// Looks the asset's ID up in the music data set. An unknown ID, or music data not yet
        /// loaded, passes null to PlayBGM, and _mapMusic stores that result either way.
        /// </summary>
        public void PlayMapMusic(Asset asset)
        {
            if (asset == null)
            {
                return;
            }

            var audioData = _musicDataSet?.GetData(asset.ID);
            var list = audioData?.Audio;
            
            PlayBGM(list);

            _mapMusic = list;
        }

        public AudioDataObject GetMusicAudioData(long id)
        {
            return _musicDataSet?.GetData(id)?.Audio;
        }
    }
}
