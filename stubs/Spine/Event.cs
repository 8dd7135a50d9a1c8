// Stand-in for spine-csharp's Spine.Event and Spine.EventData: a key of an animation fired at a given time.
namespace Spine
{
    public class Event
    {
        public EventData Data { get; }
        internal readonly float time;

        internal Event(float time, EventData data)
        {
            this.time = time;
            Data = data;
        }
    }

    public class EventData
    {
        public readonly string name;
        public string Name => name;

        internal EventData(string name) { this.name = name; }
    }
}
