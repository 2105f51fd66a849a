/*
 * Looks up AudioDataObject assets by ID or by name through two dictionaries built lazily from
 * AudioDataObjects; both lookups return null when nothing matches.
 */
using Papae.UnitySDK.Managers;
using Papae.UnitySDK.Utils;
using VALSAFEN;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

[CreateAssetMenu(fileName = "AudioDataSet", menuName = "+++/Data/AudioDataSet")]
public class AudioDataSet : ScriptableObject
{
    public string AudioFolder;
    public List<AudioDataObject> AudioDataObjects;

    private Dictionary<long, AudioDataObject> _dictByID   = new Dictionary<long, AudioDataObject>();
    private Dictionary<string, AudioDataObject> _dictByName = new Dictionary<string, AudioDataObject>();

    public AudioDataObject GetAudioData(long id)
    {
        // Both dictionaries are rebuilt together in CacheData, so checking only the name cache
        // also decides whether the ID cache is current; it is rebuilt when empty or when its count
        // differs from the list's count.
        if(_dictByName.IsNullOrEmpty() || _dictByName.Count != AudioDataObjects.Count)
        {
            CacheData();
        }

        if(_dictByID.ContainsKey(id))
        {
            return _dictByID[id];
        }

        return null;
    }

    void CacheData()
    {
        // ToDictionary throws on a duplicate key, so names and IDs must each be unique within the
        // list.
        _dictByName = AudioDataObjects.ToDictionary(o => o.Name);
        _dictByID = AudioDataObjects.ToDictionary(o => o.ID);
    }

    public AudioDataObject GetAudioData(string name)
    {
        if (_dictByName.IsNullOrEmpty() || _dictByName.Count != AudioDataObjects.Count)
        {
            CacheData();
        }

        if (_dictByName.ContainsKey(name))
        {
            return _dictByName[name];
        }

        return null;
    }
}
