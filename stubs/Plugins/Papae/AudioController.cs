// Stand-in for Papae's audio manager (Papae.UnitySDK): background music and sound effects on AudioSources and their mixer; completion callbacks fire after the clip's length.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace Papae.UnitySDK.Managers
{
    public enum MusicTransition
    {
        LinearFade,
        CrossFade,
    }

    public class AudioController : MonoBehaviour
    {
        static AudioController instance;

        /// <summary>The mixer the controller's sources play through (its snapshots are read by name).</summary>
        public AudioMixer AudioMixer = new AudioMixer { name = "AudioMixer" };

        /// <summary>Volume of the background music, 0 to 1.</summary>
        public float MusicVolume { get; set; } = 1;

        /// <summary>Volume of the sound effects, 0 to 1.</summary>
        public float SoundVolume { get; set; } = 1;

        AudioSource musicSource;
        readonly List<AudioSource> sfxSources = new List<AudioSource>();

        /// <summary>The controller in the scene; one is made if there is none.</summary>
        public static AudioController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<AudioController>();
                    if (instance == null) instance = new GameObject("AudioController").AddComponent<AudioController>();
                }
                return instance;
            }
        }

        void Awake()
        {
            if (instance == null) instance = this;
        }

        AudioSource MusicSource
        {
            get
            {
                if (musicSource == null)
                {
                    musicSource = gameObject.AddComponent<AudioSource>();
                    musicSource.loop = true;
                }
                return musicSource;
            }
        }

        /// <summary>Starts the clip as background music (the transition is not audible here).</summary>
        public void PlayBGM(AudioClip clip, MusicTransition transition, float transitionDuration)
        {
            MusicSource.clip = clip;
            MusicSource.Play();
        }

        public void PauseBGM()
        {
            MusicSource.Pause();
        }

        public void ResumeBGM()
        {
            MusicSource.UnPause();
        }

        /// <summary>Plays the clip once; callback runs when it has played through (on the next frame for no clip).</summary>
        public AudioSource PlayOneShot(AudioClip clip, Action callback = null)
        {
            var source = NewSfxSource(clip, false);
            StartCoroutine(AfterPlaying(source, clip == null ? 0 : clip.length, 1, callback));
            return source;
        }

        /// <summary>Plays the clip repeat times (forever for a negative count); singleton stops other sources of the same clip first.</summary>
        public AudioSource RepeatSFX(AudioClip clip, int repeat, bool singleton = false, Action callback = null)
        {
            if (singleton) StopSFX(clip);
            var source = NewSfxSource(clip, repeat < 0);
            if (repeat >= 0) StartCoroutine(AfterPlaying(source, clip == null ? 0 : clip.length, Math.Max(1, repeat), callback));
            return source;
        }

        public void StopSFX(AudioClip clip)
        {
            foreach (var source in sfxSources.ToArray())
            {
                if (source == null || source.clip != clip) continue;
                source.Stop();
                sfxSources.Remove(source);
                Destroy(source);
            }
        }

        AudioSource NewSfxSource(AudioClip clip, bool loop)
        {
            var source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.loop = loop;
            source.Play();
            sfxSources.Add(source);
            return source;
        }

        IEnumerator AfterPlaying(AudioSource source, float length, int times, Action callback)
        {
            if (length * times > 0) yield return new WaitForSeconds(length * times);
            else yield return null;
            if (source != null && sfxSources.Remove(source))
            {
                source.Stop();
                Destroy(source);
            }
            callback?.Invoke();
        }
    }
}

namespace Papae.UnitySDK.ScriptableObjects
{
    /// <summary>Audio settings asset (no settings are read here).</summary>
    public class AudioSettings : ScriptableObject
    {
    }
}

namespace Papae.UnitySDK.Utils
{
    // Imported by the game; nothing in it is used.
    static class NamespaceHolder { }
}
