using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

[CreateAssetMenu(fileName = "AudioDataSet", menuName = "+++/Data/AudioGenerationSet")]
public class AudioGeneratedDataSet : VALSAFEN.DataSet<AudioData>
{
    public string AudioFolder;
    public string Prefix;

    public AudioDataSet AudioDataSet;
    public static bool ClearOldData = true;

    public override void OnValidate()
    {
        base.OnValidate();
        
    }

    public override void CreateType()
    {
        base.CreateType();
    }
}
