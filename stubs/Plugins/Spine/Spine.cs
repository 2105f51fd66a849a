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
        public string SkinName { get; private set; }
        public float ScaleX { get; set; } = 1;

        public Skeleton(SkeletonData data)
        {
            Data = data;
        }

        public void SetSkin(string skinName)
        {
            SkinName = skinName;
        }
    }

    /// <summary>One animation playing (or queued) on a track.</summary>
    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public string AnimationName { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float MixDuration { get; set; }
    }

    /// <summary>Keeps, per track, the current animation and the ones queued after it.</summary>
    public class AnimationState
    {
        readonly Dictionary<int, List<TrackEntry>> tracks = new Dictionary<int, List<TrackEntry>>();

        /// <summary>Replaces the track's current and queued animations.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { TrackIndex = trackIndex, AnimationName = animationName, Loop = loop };
            tracks[trackIndex] = new List<TrackEntry> { entry };
            return entry;
        }

        /// <summary>Queues an animation after the track's current one.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry { TrackIndex = trackIndex, AnimationName = animationName, Loop = loop, Delay = delay };
            List<TrackEntry> list;
            if (!tracks.TryGetValue(trackIndex, out list)) tracks[trackIndex] = list = new List<TrackEntry>();
            list.Add(entry);
            return entry;
        }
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
