/*
 * Holds location, point-of-interest and creature graphics lists, with random pickers over each and
 * a static loader that turns a sound ID into an AudioClip. Sound IDs are derived from each entry's
 * Name on validation, and GetAudio maps them back to a folder by their prefix.
 */
using LogicEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
[CreateAssetMenu(fileName = "DataHolder", menuName = "+++/DataHolder")]
public class DataDB : ScriptableObject
{
    [Space]public List<LocationGraphicsData> Locations = new List<LocationGraphicsData>();
    [Space]public List<POIGraphicsData> POIs = new List<POIGraphicsData>();
    [Space]public List<CreatureData> Creatures = new List<CreatureData>();

    private void OnValidate()
    {
        // Overwrites any hand-edited sound IDs: a creature named Wolf gets Dweller_Wolf_Intro.ogg
        // and Dweller_Wolf_Periodic.ogg.
        foreach (var creature in Creatures)
        {
            creature.IntroSoundID =    "Dweller_" + creature.Name + "_Intro.ogg";
            creature.PeriodicSoundID = "Dweller_" + creature.Name + "_Periodic.ogg";
        }   
        
        foreach (var creature in Locations)
        {
            creature.SoundID = "Location_" + creature.Name + "_Loop.ogg";
        }   
        
        foreach (var creature in POIs)
        {
            creature.SoundID = "POI_" + creature.Name + "_Periodic.ogg";
        }
    }

    public LocationGraphicsData GetRandomLocation()
    {
        // The int overload of Random.Range excludes the maximum, so the index runs from 0 to Count
        // - 1; the list must not be empty.
        return Locations[UnityEngine.Random.Range(0, Locations.Count)];
    }

    public POIGraphicsData GetRandomPOI()
    {
        return POIs[UnityEngine.Random.Range(0, POIs.Count)];
    }

    public POIGraphicsData RandomPOI => POIs[UnityEngine.Random.Range(0, POIs.Count)];
    public LocationGraphicsData RandomLocation => Locations[UnityEngine.Random.Range(0, Locations.Count)];
    public CreatureData RandomEncounter => Creatures[UnityEngine.Random.Range(0, Creatures.Count)];

    public static Dictionary<string, AudioClip> cachedAudioClips = new Dictionary<string, AudioClip>();

    public static AudioClip GetAudio(string id)
    {
        string dir = "";
        // Checks run in order and a later match replaces the folder, so an ID containing both
        // dweller_ and location_ resolves to SFX_Dweller/; Dweller_Wolf_Intro.ogg becomes
        // Audio/SFX_Dweller/Dweller_Wolf_Intro.
        if (id.ToLower().Contains("location_"))
        {
            dir = "SFX_Location/";
        }
        if (id.ToLower().Contains("poi_"))
        {
            dir = "SFX_POI/";
        }
        if (id.ToLower().Contains("dweller_"))
        {
            dir = "SFX_Dweller/";
        }

        AudioClip clip = null;
        string path         = $"Audio/{dir}{id.Replace(".ogg", "")}";
        // When the streaming assets folder exists, clips come from the static cache keyed by the
        // ID without .ogg; otherwise Resources.Load uses the built path.
        if (Directory.Exists(Application.streamingAssetsPath))
        {
            clip = cachedAudioClips[id.Replace(".ogg", "")];
        }
        else
        {
            clip = (AudioClip)Resources.Load(path, typeof(AudioClip));
        }

        return clip;
    }
}
