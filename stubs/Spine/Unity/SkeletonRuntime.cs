// Part of the spine-unity stand-in: the live skeleton and animation state of a SkeletonAnimation or
// SkeletonGraphic, kept outside the component so that Instantiate never shares or copies them (as in Unity,
// where they are not serialized), and the frame hook that advances them.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Spine.Unity
{
    internal interface ISkeletonPlayer
    {
        // Seconds of animation time for this frame.
        float FrameDelta { get; }
    }

    internal sealed class SkeletonRuntime
    {
        internal Skeleton skeleton;
        internal AnimationState state;

        static readonly ConditionalWeakTable<Component, SkeletonRuntime> table = new ConditionalWeakTable<Component, SkeletonRuntime>();
        static readonly HashSet<Component> live = new HashSet<Component>(ReferenceEqualityComparer.Instance);
        static bool hooked;

        internal static bool Exists(Component owner) => table.TryGetValue(owner, out _);

        internal static SkeletonRuntime Get(Component owner, SkeletonDataAsset data, bool rebuild)
        {
            if (!rebuild && table.TryGetValue(owner, out var rt)) return rt;
            rt = new SkeletonRuntime { skeleton = new Skeleton(data), state = new AnimationState(data) };
            table.AddOrUpdate(owner, rt);
            if (!hooked)
            {
                EngineLoop.FrameUpdated += Tick;
                hooked = true;
            }
            live.Add(owner);
            return rt;
        }

        // Like Unity's Update: only components that are enabled on an active GameObject advance.
        static void Tick()
        {
            live.RemoveWhere(c => c == null);
            foreach (var c in new List<Component>(live))
                if (c != null && c is Behaviour b && b.isActiveAndEnabled && c is ISkeletonPlayer p && table.TryGetValue(c, out var rt))
                    rt.state.Update(p.FrameDelta);
        }
    }
}
