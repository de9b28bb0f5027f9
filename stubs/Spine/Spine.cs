// Stand-in for Spine's runtime: an animation state keeps the animation playing on each track; the skeleton's pose is not computed.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public string AnimationName { get; internal set; }
        public bool Loop { get; set; }
    }

    public class AnimationState
    {
        private readonly Dictionary<int, TrackEntry> _tracks = new Dictionary<int, TrackEntry>();

        /// <summary>
        /// Any name is accepted; Spine throws for one the skeleton lacks.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { TrackIndex = trackIndex, AnimationName = animationName, Loop = loop };
            _tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry SetAnimation(int trackIndex, Unity.AnimationReferenceAsset animation, bool loop)
        {
            return SetAnimation(trackIndex, animation != null ? animation.name : null, loop);
        }

        public TrackEntry GetCurrent(int trackIndex) => _tracks.TryGetValue(trackIndex, out TrackEntry entry) ? entry : null;

        public void ClearTrack(int trackIndex) => _tracks.Remove(trackIndex);
    }

    public class Skeleton
    {
        /// <summary>
        /// Empty; Spine resets bones and slots here.
        /// </summary>
        public void SetToSetupPose() { }
    }
}
