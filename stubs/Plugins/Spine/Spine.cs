// Stand-in for the Spine runtime (Spine, Spine.Unity): skeleton components that keep their animation settings; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine
{
    public class Animation
    {
        public string Name { get; private set; }
    }

    public class SkeletonData
    {
        public List<Animation> Animations { get; } = new List<Animation>();
    }

    public class Skeleton
    {
        public SkeletonData Data { get; private set; }
        public float ScaleX { get; set; } = 1;

        public Skeleton(SkeletonData data)
        {
            Data = data;
        }

        // No skin is drawn, so the choice is not kept.
        public void SetSkin(string skinName) { }
    }

    /// <summary>An animation started or queued on a track; nothing is animated, so it holds only what the game sets.</summary>
    public class TrackEntry
    {
        public float MixDuration { get; set; }
    }

    /// <summary>Nothing is animated here: starting or queueing an animation gives its entry and changes nothing else.</summary>
    public class AnimationState
    {
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => new TrackEntry();
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) => new TrackEntry();
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        [SerializeField] string _animationName;
        public bool loop;
        public float timeScale = 1;

        public Skeleton skeleton { get; } = new Skeleton(new SkeletonData());
        public AnimationState state { get; } = new AnimationState();
        public Dictionary<Material, Material> CustomMaterialOverride { get; } = new Dictionary<Material, Material>();

        /// <summary>Setting a different name starts that animation on track 0, with the current loop setting.</summary>
        public string AnimationName
        {
            get { return _animationName; }
            set
            {
                if (_animationName == value) return;
                _animationName = value;
                if (!string.IsNullOrEmpty(value)) state.SetAnimation(0, value, loop);
            }
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public Skeleton Skeleton { get; } = new Skeleton(new SkeletonData());
        public AnimationState AnimationState { get; } = new AnimationState();
    }
}
