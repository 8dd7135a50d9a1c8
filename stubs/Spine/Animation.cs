// Stand-in for spine-csharp's Spine.Animation: a named animation with its length and its timed events.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public readonly string name;
        public string Name => name;
        internal readonly float duration;
        internal readonly List<Event> events = new List<Event>();

        internal Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }
    }
}
