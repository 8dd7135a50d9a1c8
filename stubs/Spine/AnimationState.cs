// Stand-in for spine-csharp's Spine.AnimationState: tracks of animations on the simulated clock, firing
// Start, Complete (each loop end), End (when replaced or cleared) and the animations' timed events.
using System;
using System.Collections.Generic;
using Spine.Unity;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Start, End, Complete;
        public event TrackEntryEventDelegate Event;

        enum Kind { Start, Complete, End, Event }

        readonly SkeletonDataAsset data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        readonly List<(Kind kind, TrackEntry entry, Event e)> queue = new List<(Kind, TrackEntry, Event)>();
        bool draining;

        internal AnimationState(SkeletonDataAsset data) { this.data = data; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // An unknown animation name plays as a one-second animation with no events in this
            // stub, unlike spine-csharp, which throws an ArgumentException.
            var entry = new TrackEntry(SkeletonDataAsset.FindAnimation(data, animationName), loop);
            SetCurrent(trackIndex, entry);
            Drain();
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry(SkeletonDataAsset.FindAnimation(data, animationName), loop);
            var last = GetCurrent(trackIndex);
            if (last == null)
            {
                entry.delay = Math.Max(delay, 0f);
                SetCurrent(trackIndex, entry);
                Drain();
                return entry;
            }
            while (last.next != null) last = last.next;
            if (delay <= 0f)
            {
                // Start when the previous entry completes (a looping one: at the end of its current loop).
                float d = last.animation.duration;
                if (d <= 0f) delay = last.trackTime;
                else if (last.loop) delay += d * (1 + (int)(last.trackTime / d));
                else delay += Math.Max(d, last.trackTime);
            }
            entry.delay = delay;
            last.next = entry;
            return entry;
        }

        public void ClearTracks()
        {
            foreach (var cur in tracks)
            {
                if (cur == null) continue;
                cur.next = null;
                queue.Add((Kind.End, cur, null));
            }
            tracks.Clear();
            Drain();
        }

        internal TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        /// <summary>
        /// Timeline events and Complete are queued and fired here, since this stub has no Apply or
        /// mixing, while spine-csharp queues them when Apply runs.
        /// </summary>
        internal void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                var cur = tracks[i];
                if (cur == null) continue;
                float d = delta;
                if (cur.delay > 0f)
                {
                    cur.delay -= d;
                    if (cur.delay > 0f) continue;
                    d = -cur.delay;
                    cur.delay = 0f;
                }
                Advance(i, cur, d);
            }
            Drain();
        }

        void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            var old = tracks[trackIndex];
            if (old != null)
            {
                old.next = null;
                queue.Add((Kind.End, old, null));
            }
            tracks[trackIndex] = entry;
            queue.Add((Kind.Start, entry, null));
        }

        void Advance(int trackIndex, TrackEntry cur, float d)
        {
            float from = cur.trackTime, to = from + d;
            cur.trackTime = to;
            QueueTimeline(cur, from, to);
            var next = cur.next;
            if (next == null || to < next.delay) return;
            float over = to - next.delay;
            next.delay = 0f;
            SetCurrent(trackIndex, next);
            Advance(trackIndex, next, over);
        }

        // Queues the events keyed in (from, to] of the entry's track time (its first step includes time 0)
        // and Complete at the animation's end, or at each loop end when looping.
        void QueueTimeline(TrackEntry e, float from, float to)
        {
            bool first = !e.applied;
            e.applied = true;
            var anim = e.animation;
            float dur = anim.duration;
            bool In(float t) => (t > from || first && t >= from) && t <= to;
            if (dur <= 0f || !e.loop)
            {
                foreach (var ev in anim.events)
                    if (ev.time <= dur && In(ev.time)) queue.Add((Kind.Event, e, ev));
                if (dur <= 0f ? first || e.loop : from < dur && dur <= to) queue.Add((Kind.Complete, e, null));
                return;
            }
            for (int k = (int)(from / dur); k <= (int)(to / dur); k++)
            {
                foreach (var ev in anim.events)
                    if (ev.time <= dur && In(k * dur + ev.time)) queue.Add((Kind.Event, e, ev));
                float end = (k + 1) * dur;
                if (end > from && end <= to) queue.Add((Kind.Complete, e, null));
            }
        }

        // Fires the queued notifications in order; those queued by handlers fire in the same pass.
        void Drain()
        {
            if (draining) return;
            draining = true;
            try
            {
                for (int i = 0; i < queue.Count; i++)
                {
                    var (kind, entry, ev) = queue[i];
                    // A handler that throws is logged and the rest of the queue still fires in
                    // this stub, unlike spine-csharp, where the exception propagates to the
                    // caller.
                    try
                    {
                        switch (kind)
                        {
                            case Kind.Start: Start?.Invoke(entry); break;
                            case Kind.End: End?.Invoke(entry); break;
                            case Kind.Event: Event?.Invoke(entry, ev); break;
                            case Kind.Complete: entry.OnComplete(); Complete?.Invoke(entry); break;
                        }
                    }
                    catch (Exception x) { UnityEngine.Debug.LogException(x); }
                }
            }
            finally
            {
                queue.Clear();
                draining = false;
            }
        }
    }
}
