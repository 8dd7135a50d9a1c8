// Stand-in for spine-csharp's Spine.TrackEntry: one animation playing (or queued) on a track.
namespace Spine
{
    public class TrackEntry
    {
        public readonly Animation animation;
        public Animation Animation => animation;
        public event AnimationState.TrackEntryDelegate Complete;

        internal readonly bool loop;
        internal float trackTime;
        // On the current entry: time left before it starts playing. On a queued entry: the previous
        // entry's track time at which this one replaces it.
        internal float delay;
        internal TrackEntry next;
        internal bool applied;

        internal TrackEntry(Animation animation, bool loop)
        {
            this.animation = animation;
            this.loop = loop;
        }

        internal void OnComplete() => Complete?.Invoke(this);
    }
}
