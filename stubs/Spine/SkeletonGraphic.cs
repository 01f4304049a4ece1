// Stand-in for Spine's runtime (spine-unity): SkeletonGraphic with its AnimationState, only what src/ calls.
// Animations "play" in simulated time: each lasts SkeletonGraphic.AnimationDuration seconds.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine
{
    /// <summary>One animation set on a track.</summary>
    public class TrackEntry
    {
        public string AnimationName;
        public bool Loop;
        /// <summary>Seconds played in the current loop.</summary>
        public float TrackTime;
        /// <summary>A non-looping animation that reached its end.</summary>
        public bool IsComplete;
    }

    /// <summary>Tracks and their animations; Complete fires when an animation reaches its end (every loop).</summary>
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;

        private readonly Dictionary<int, TrackEntry> _tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { AnimationName = animationName, Loop = loop };
            _tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            return _tracks.TryGetValue(trackIndex, out entry) ? entry : null;
        }

        /// <summary>Advances every track by deltaTime; raises Complete for those reaching the end.</summary>
        public void Update(float deltaTime, float duration)
        {
            foreach (TrackEntry entry in new List<TrackEntry>(_tracks.Values))
            {
                if (entry.IsComplete) continue;
                entry.TrackTime += deltaTime;
                if (entry.TrackTime < duration) continue;
                if (entry.Loop) entry.TrackTime -= duration;
                else { entry.TrackTime = duration; entry.IsComplete = true; }
                if (Complete != null) Complete(entry);
            }
        }
    }
}

namespace Spine.Unity
{
    /// <summary>
    /// A Spine skeleton drawn on a Canvas. The player sets startingAnimation/startingLoop (played from
    /// Awake, on track 0), freeze, and AnimationDuration. While frozen nothing advances.
    /// </summary>
    public class SkeletonGraphic : Graphic
    {
        public bool freeze;
        public string startingAnimation;
        public bool startingLoop;
        /// <summary>How long every animation lasts, in (simulated) seconds.</summary>
        public float AnimationDuration = 1f;

        private global::Spine.AnimationState _state = new global::Spine.AnimationState();

        public global::Spine.AnimationState AnimationState { get { return _state; } }

        void Awake()
        {
            if (!string.IsNullOrEmpty(startingAnimation))
                _state.SetAnimation(0, startingAnimation, startingLoop);
        }

        void Update()
        {
            if (freeze) return;
            _state.Update(Time.deltaTime, AnimationDuration);
        }
    }
}
