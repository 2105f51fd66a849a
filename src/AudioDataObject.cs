/*
 * Plays a random clip from this asset's list through the shared AudioController, either once with
 * a completion callback or as a repeating effect, and lists itself in GM.AudioManager.Playing
 * while playing. Play and PlayLoop store the returned AudioSource, and StopLoop stops nothing
 * until one of them has set it.
 */
using Papae.UnitySDK.Managers;
using Papae.UnitySDK.Utils;
using VALSAFEN;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

[CreateAssetMenu(fileName = "AudioClips", menuName = "+++/Data/AudioClips")]
public class AudioDataObject : ScriptableObject
{
    public readonly long ID = LogicEngine.Uin.NewUIN;
    public List<AudioClip> AudioList = new List<AudioClip>();

    private AudioSource _audioSource;

    public string Name => name;

    private void OnValidate()
    {
        // Dropping unassigned slots keeps AudioList.Count equal to the number of usable clips,
        // which Play, PlayLoop and StopLoop check before doing anything.
        AudioList.RemoveAll(clip => clip == null);
    }

    public void Play(System.Action callback = null)
    {
        if (AudioList.Count > 0)
        {
            GM.AudioManager.Playing.Add(this);
            _audioSource = AudioController.Instance.PlayOneShot(AudioList.PickRandom(),
                () =>
                {
                    GM.AudioManager.Playing.Remove(this);
                    callback?.Invoke();
                });

        }
        else
        {
            // With no clips the callback still runs, so a caller waiting on it continues.
            callback?.Invoke();
        }
    }

    public void StopLoop()
    {
        if (AudioList.Count > 0 && _audioSource != null)
        {
            GM.AudioManager.Playing.Remove(this);

            // Every clip in the list is stopped because the one picked at random is not recorded.
            foreach (var audio in AudioList)
            {
                AudioController.Instance.StopSFX(audio);
            }
        }
    }

    public void PlayLoop()
    {
        if (AudioList.Count > 0)
        {
            GM.AudioManager.Playing.Add(this);
            _audioSource = AudioController.Instance.RepeatSFX(AudioList.PickRandom(), -1, true);
        }
    }
}
