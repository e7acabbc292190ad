// Stand-in for the Spine runtime's AnimationState and TrackEntry: tracks play named animations in
// time only (no timelines are applied to the pose). Any animation name is accepted; its duration
// comes from the SkeletonData's animation of that name, else a nominal 1 second. Update advances
// every track; a non-looping track completes once at the end of its animation, a looping track at
// the end of every loop, firing TrackEntry.Complete.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        internal float trackTime;
        internal bool updated;
        internal Animation Animation;
        internal bool Loop;
        public float TrackTime { get { return trackTime; } set { trackTime = value; } }
        public event AnimationState.TrackEntryDelegate Complete;
        internal void OnComplete() { Complete?.Invoke(this); }
    }

    public class AnimationState
    {
        const float NominalDuration = 1f;
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        readonly SkeletonData m_data;
        readonly ExposedList<TrackEntry> m_tracks = new ExposedList<TrackEntry>();
        public AnimationState(SkeletonData data) { m_data = data; }
        public ExposedList<TrackEntry> Tracks { get { return m_tracks; } }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var a = m_data.FindAnimation(animationName) ?? new Animation(animationName, NominalDuration);
            m_tracks.ExpandTo(trackIndex);
            var e = new TrackEntry { Animation = a, Loop = loop };
            m_tracks.Items[trackIndex] = e;
            return e;
        }

        internal TrackEntry GetCurrent(int trackIndex) { return trackIndex < m_tracks.Count ? m_tracks.Items[trackIndex] : null; }

        internal void ClearTrack(int trackIndex)
        {
            if (trackIndex < m_tracks.Count) m_tracks.Items[trackIndex] = null;
        }

        internal void Update(float delta)
        {
            var completed = new List<TrackEntry>();
            for (int i = 0; i < m_tracks.Count; i++)
            {
                var e = m_tracks.Items[i];
                if (e == null) continue;
                float before = e.trackTime, dur = e.Animation.Duration;
                e.trackTime += delta;
                if (e.Loop)
                {
                    if (dur <= 0f || Math.Floor(e.trackTime / dur) > Math.Floor(before / dur)) completed.Add(e);
                }
                else if ((before < dur || !e.updated) && e.trackTime >= dur) completed.Add(e);
                e.updated = true;
            }
            // Events run after all tracks advanced, so handlers may set new animations.
            foreach (var e in completed) e.OnComplete();
        }
    }
}
