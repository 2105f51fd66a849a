/*
 * Loads a text-icon data set from Resources at startup and turns names or assets into icon
 * strings. Either can also be wrapped in a TextMeshPro sprite tag. Lookups return null when the
 * data set or entry is missing, and the TMP forms then produce a tag with an empty name.
 */
using System;
using System.Diagnostics;
using LogicEngine;
using VALSAFEN;
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class TextIconManager
{
    private static TextIconsDataSet dataSet;
        
    
    /// <summary>
    /// The attribute makes this run automatically at startup. The elapsed time is logged in
    /// seconds.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    public static void Init()
    {
        Stopwatch stopWatch = new Stopwatch();
        stopWatch.Start();
        dataSet = Resources.Load<TextIconsDataSet>("Data/Text_Icons_DataSet");
        stopWatch.Stop();
        Debug.Log("PrefabManager loaded - " + stopWatch.ElapsedMilliseconds / 1000f + "s");
    }

    public static string GetIconString(string name) 
    {
        // Names are prefixed with icon_, so "fire" looks up icon_fire.
        return dataSet?.GetData($"icon_{name}", true)?.String;
    }
    
    public static string GetIconString(IAsset asset) 
    {
        return dataSet?.GetDataBySourceObject(asset)?.String;
    }

    public static string GetIconStringTMP(string name)
    {
        return $@"<sprite name=""{GetIconString(name)}"">";
    }
    
    public static string GetIconStringTMP(IAsset asset)
    {
        return $@"<sprite name=""{GetIconString(asset)}"">";
    }
}
