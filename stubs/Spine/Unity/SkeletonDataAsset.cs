// Stand-in for spine-unity's Spine.Unity.SkeletonDataAsset: the skeleton data of a character as plain data
// that the host declares (each animation's length and timed events, and bone positions).
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        // Length of an animation the data does not declare.
        const float DefaultDuration = 1f;

        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
        readonly Dictionary<string, Vector2> bones = new Dictionary<string, Vector2>();

        // e.g. asset.AddAnimation("atk", 0.6f, ("onatk", 0.3f))
        public void AddAnimation(string name, float duration, params (string name, float time)[] events)
        {
            var anim = new Animation(name, duration);
            foreach (var (evName, time) in events) anim.events.Add(new Event(time, new EventData(evName)));
            anim.events.Sort((a, b) => a.time.CompareTo(b.time));
            animations[name] = anim;
        }

        public void AddBone(string name, float x, float y) => bones[name] = new Vector2(x, y);

        internal static Animation FindAnimation(SkeletonDataAsset data, string name)
        {
            if (!ReferenceEquals(data, null) && data.animations.TryGetValue(name, out var anim)) return anim;
            return new Animation(name, DefaultDuration);
        }

        internal static Vector2 BonePosition(SkeletonDataAsset data, string name)
        {
            if (!ReferenceEquals(data, null) && data.bones.TryGetValue(name, out var p)) return p;
            return Vector2.zero;
        }
    }
}
