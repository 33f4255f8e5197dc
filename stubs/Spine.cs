// Stand-in for the Spine runtime (Spine, Spine.Unity), a skeleton animation renderer: it keeps the
// animation set on each track and the skeleton data's named animations with their durations.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string Name;
        public float Duration;
        public Animation(string name, float duration) { Name = name; Duration = duration; }
    }

    public class ExposedList<T>
    {
        public T[] Items = new T[0];
    }

    public class SkeletonData
    {
        public ExposedList<Animation> Animations = new ExposedList<Animation>();
    }

    public class TrackEntry
    {
        public Animation Animation;
    }

    public class AnimationState
    {
        readonly SkeletonData _data;
        /// <summary>The animation set on each track.</summary>
        public readonly Dictionary<int, TrackEntry> Tracks = new Dictionary<int, TrackEntry>();
        public AnimationState(SkeletonData data) { _data = data; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // An unknown name gives a zero-length animation here, where Spine throws an
            // ArgumentException; loop is ignored and nothing is mixed or applied.
            Animation found = System.Array.Find(_data.Animations.Items, a => a.Name == animationName) ?? new Animation(animationName, 0);
            return Tracks[trackIndex] = new TrackEntry { Animation = found };
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public SkeletonData data = new SkeletonData();
        /// <summary>
        /// quiet is ignored.
        /// </summary>
        public SkeletonData GetSkeletonData(bool quiet) => data;
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        AnimationState _state;
        public AnimationState AnimationState => _state ??= new AnimationState(skeletonDataAsset.GetSkeletonData(true));
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        AnimationState _state;
        public AnimationState state => _state ??= new AnimationState(skeletonDataAsset.GetSkeletonData(true));
    }
}
