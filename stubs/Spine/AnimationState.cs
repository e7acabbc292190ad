// Stand-in for the Spine runtime's AnimationState and TrackEntry: tracks play named animations in
// time only (no timelines are applied to the pose). Any animation name is accepted; its duration
// comes from the SkeletonData's animation of that name, else a nominal 1 second. Update advances
// every track; a non-looping track completes once at the end of its animation, a looping track at
// the end of every loop, firing TrackEntry.Complete and then AnimationState.Complete.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        internal float trackTime, timeScale = 1f;
        internal bool updated;
        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float TrackTime { get { return trackTime; } set { trackTime = value; } }
        public float TimeScale { get { return timeScale; } set { timeScale = value; } }
        public event AnimationState.TrackEntryDelegate Complete;
        internal void OnComplete() { Complete?.Invoke(this); }
    }

    public class AnimationState
    {
        public const float NominalDuration = 1f;
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        readonly SkeletonData m_data;
        readonly ExposedList<TrackEntry> m_tracks = new ExposedList<TrackEntry>();
        public AnimationState(SkeletonData data) { m_data = data ?? throw new ArgumentNullException(nameof(data)); }
        public event TrackEntryDelegate Complete;
        public ExposedList<TrackEntry> Tracks { get { return m_tracks; } }
        public float TimeScale { get; set; } = 1f;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var a = m_data.FindAnimation(animationName) ?? new Animation(animationName, NominalDuration);
            return SetAnimation(trackIndex, a, loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException(nameof(animation));
            m_tracks.ExpandTo(trackIndex);
            var e = new TrackEntry { Animation = animation, TrackIndex = trackIndex, Loop = loop };
            m_tracks.Items[trackIndex] = e;
            return e;
        }

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex < m_tracks.Count ? m_tracks.Items[trackIndex] : null; }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < m_tracks.Count) m_tracks.Items[trackIndex] = null;
        }

        public void Update(float delta)
        {
            delta *= TimeScale;
            var completed = new List<TrackEntry>();
            for (int i = 0; i < m_tracks.Count; i++)
            {
                var e = m_tracks.Items[i];
                if (e == null) continue;
                float before = e.trackTime, dur = e.Animation.Duration;
                e.trackTime += delta * e.timeScale;
                if (e.Loop)
                {
                    if (dur <= 0f || Math.Floor(e.trackTime / dur) > Math.Floor(before / dur)) completed.Add(e);
                }
                else if ((before < dur || !e.updated) && e.trackTime >= dur) completed.Add(e);
                e.updated = true;
            }
            // Events run after all tracks advanced, so handlers may set new animations.
            foreach (var e in completed)
            {
                e.OnComplete();
                Complete?.Invoke(e);
            }
        }

        // No timelines: the pose is the skeleton's own. Returns whether any track is playing.
        public bool Apply(Skeleton skeleton) { foreach (var e in m_tracks) if (e != null) return true; return false; }
    }
}
