// Stand-in for the Spine 2.x runtime (Spine.AnimationState, TrackEntry) and spine-unity's SkeletonAnimation.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    /// <summary>One animation playing on a track. Without skeleton data every animation lasts Length seconds.</summary>
    public class TrackEntry
    {
        internal const float Length = 2f;
        internal readonly bool loop;
        internal float time;
        internal int loopCount;

        internal TrackEntry(bool loop)
        {
            this.loop = loop;
        }

        public float EndTime => Length;
    }

    /// <summary>Plays one animation per track; Complete fires each time an animation reaches its end.</summary>
    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event CompleteDelegate Complete;

        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry(loop);
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>A non-looping animation completes once and then holds its last frame.</summary>
        internal void Update(float delta)
        {
            foreach (KeyValuePair<int, TrackEntry> track in new List<KeyValuePair<int, TrackEntry>>(tracks))
            {
                TrackEntry entry = track.Value;
                if (!entry.loop && entry.loopCount > 0) continue;
                entry.time += delta;
                while (entry.time >= entry.EndTime * (entry.loopCount + 1) && (entry.loop || entry.loopCount == 0))
                {
                    entry.loopCount++;
                    Complete?.Invoke(this, track.Key, entry.loopCount);
                }
            }
        }
    }
}

/// <summary>A skeleton whose AnimationState advances in Update while the object is active.</summary>
public class SkeletonAnimation : MonoBehaviour
{
    public Spine.AnimationState state = new Spine.AnimationState();

    /// <summary>Starts over with a fresh animation state.</summary>
    public void Reset()
    {
        state = new Spine.AnimationState();
    }

    void Update()
    {
        state.Update(Time.deltaTime);
    }
}
