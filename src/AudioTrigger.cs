/*
 * Plays a sound effect through the audio manager. It plays by name when UseAudioName is set and
 * the name is non-empty, and otherwise uses AudioDataObject if one is assigned.
 */
using VALSAFEN;
using UnityEngine;

public class AudioTrigger : MonoBehaviour
{
	public bool UseAudioName;
	public AudioDataObject AudioDataObject;
	public string AudioName;

	public void PlaySFX()
	{
		if(UseAudioName && !AudioName.IsNullOrEmpty())
		{
			VALSAFEN.GM.AudioManager.PlaySFX(AudioName);
		}
		else if(AudioDataObject != null)
		{
			VALSAFEN.GM.AudioManager.PlaySFX(AudioDataObject);
		}
	}
}
