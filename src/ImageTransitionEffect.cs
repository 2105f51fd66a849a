/*
 * Base for Odin-serialized components that display a given sprite through SetImage.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public abstract class ImageTransitionEffect : SerializedMonoBehaviour
{
    public abstract void SetImage(Sprite sprite);
}
