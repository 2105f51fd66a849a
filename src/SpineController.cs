using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;

#if UNITY_EDITOR
using System;
using UnityEditor;
using Spine.Unity;
using Spine.Unity.Editor;
using Object = UnityEngine.Object;
#endif

[System.Serializable]
public class AnimationTriggerData
{
    public string TriggerName;
    public string AnimationName;
}

public class SpineController : MonoBehaviour
{
    public List<AnimationTriggerData> AnimationTriggerDataList = new List<AnimationTriggerData>();

    public Spine.Unity.SkeletonAnimation SkeletonAnimation;
    public MeshRenderer MeshRenderer;

    [FormerlySerializedAs("OriginalMaterial")] public Material OriginalMaterialRef; // for Spine component
    [FormerlySerializedAs("OutlineMaterial")] public Material OutlineMaterialRef; // for Spine component
    public Material CurrentMaterial; // for Spine component
    public Material OutlineMaterial; // for Spine component

    void OnValidate()
    {
        if (SkeletonAnimation == null)
            SkeletonAnimation = this.GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
        if (MeshRenderer == null)
            MeshRenderer = GetComponent<MeshRenderer>();
        OriginalMaterialRef = MeshRenderer.sharedMaterial;
        var animations = SkeletonAnimation?.skeleton?.Data?.Animations;
        if (animations != null)
        {
            foreach (var animData in animations)
            {
                var exisiting = AnimationTriggerDataList.Find(data =>
                {
                    return data.AnimationName == animData.Name;
                });
                if (exisiting == null)
                {
                    AnimationTriggerDataList.Add(new AnimationTriggerData { AnimationName = animData.Name });
                }
            }
        }
    }

    void Awake()
    {
        if (OriginalMaterialRef != null)
        {
            CurrentMaterial = new Material(OriginalMaterialRef);
            SkeletonAnimation.CustomMaterialOverride[OriginalMaterialRef] = CurrentMaterial;
        }
        if (OutlineMaterialRef != null)
            OutlineMaterial = new Material(OutlineMaterialRef);
    }

    public void SetOutline(bool visible = true)
    {
        if (visible)
        {
            SkeletonAnimation.CustomMaterialOverride[OriginalMaterialRef] = OutlineMaterialRef;
        }
        else
        {
            SkeletonAnimation.CustomMaterialOverride[OriginalMaterialRef] = CurrentMaterial;
        }
    }

    public void SetAnimation(string animationName)
    {
        SkeletonAnimation.AnimationName = animationName;
    }

    public void SetLoop(bool loop)
    {
        SkeletonAnimation.loop = loop;
    }

    public void SetAnimationTimeScale(float timeScale = 1)
    {
        SkeletonAnimation.timeScale = timeScale;
    }

    public void SetAnimation(string animationName, float timeScale)
    {
        SetAnimation(animationName);
        SetAnimationTimeScale(timeScale);
    }

    //-1 left
    //1  right
    public void SetDirection(float direction)
    {
        var scale = Mathf.Abs(SkeletonAnimation.skeleton.ScaleX);
        SkeletonAnimation.skeleton.ScaleX = (direction < 0 ? scale : -scale);
    }

    public string GetAnimationNameByTrigger(string triggerName)
    {
        return AnimationTriggerDataList.Find(data =>
        {
            return data.TriggerName == triggerName;
        })?.AnimationName;
    }
}
