/*
 * Defines the serializable records used by the data assets: a base Data with a name and an ID, and
 * subclasses carrying sprites, sound IDs, an audio asset or a saved layout. PositionData copies a
 * RectTransform's pivot, anchored position and size out with SetData and back with Apply.
 */
using Papae.UnitySDK.Managers;
using System;
using System.IO.Compression;
using UnityEngine;

[Serializable]
public class Data
{
    public string Name = "";
    /// <summary>
    /// Each new instance draws a value from LogicEngine.Uin.NewUIN unless the long constructor
    /// replaces it.
    /// </summary>
    public long ID = LogicEngine.Uin.NewUIN;

    public bool IsEmpty => isEmpty();

    public Data() { }
    public Data(long id)
    {
        ID = id;
    }

    virtual internal bool isEmpty()
    {
        return false;
    }
}

[Serializable]
public class LocationGraphicsData : Data
{
    public Sprite Background;
    public Sprite Foreground;

    public string SoundID;
}

[Serializable]
public class POIGraphicsData : Data
{
    public Sprite Sprite;
    public string SoundID;
}

[Serializable]
public class CreatureData : Data
{
    public Sprite Sprite;
    public string IntroSoundID;
    public string PeriodicSoundID;

    public PositionData QuestReportPositionData;
}

[Serializable]
public class AudioData : Data
{
    public AudioDataObject Audio;

}

[Serializable]
public class PositionData : Data
{
    public Vector2 Anchor;
    public Vector2 Pos;
    /// <summary>
    /// Scale holds sizeDelta when captured from a RectTransform and the collider size in the
    /// BoxCollider2D constructor, not only a scale factor.
    /// </summary>
    public Vector2 Scale = Vector2.one;

    public PositionData(GameObject obj)
    {
        Anchor = Vector2.zero;
        // Assigning a Vector3 to a Vector2 drops z, so the transform's depth is not kept.
        Pos = obj.transform.localPosition;
        Scale = obj.transform.localScale;
    }

    public PositionData(BoxCollider2D collider)
    {
        Pos = collider.offset;
        Scale = collider.size;
    }

    public void SetData(RectTransform rect)
    {
        Anchor = rect.pivot;
        Pos = rect.anchoredPosition;
        Scale = rect.sizeDelta;
    }

    public void Apply(RectTransform rect)
    {
        rect.pivot = Anchor;
        rect.anchoredPosition = Pos;
        rect.sizeDelta = Scale;
    }
}
