// Stand-in for Unity's culling messages: after each frame a renderer whose object lies inside the view of a live camera
// (its orthographic size high, 16:9 wide, a unit of margin) is visible; on a change its object gets OnBecameVisible or
// OnBecameInvisible. A renderer starts invisible.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Visibility
    {
        static readonly HashSet<Renderer> visible = new HashSet<Renderer>();
        static bool hooked;

        internal static void Hook()
        {
            if (hooked) return;
            hooked = true;
            EngineLoop.FrameUpdated += Check;
            EngineLoop.Resetting += visible.Clear;
        }

        static void Check()
        {
            var cameras = Object.FindObjectsOfType<Camera>().Where(c => c.isActiveAndEnabled).ToArray();
            foreach (var r in Object.FindObjectsOfType<Renderer>())
            {
                Vector3 p = r.transform.position;
                bool seen = r.enabled && r.gameObject.activeInHierarchy && cameras.Any(c =>
                    Mathf.Abs(p.x - c.transform.position.x) <= c.orthographicSize * 16f / 9f + 1f
                    && Mathf.Abs(p.y - c.transform.position.y) <= c.orthographicSize + 1f);
                if (seen == visible.Contains(r)) continue;
                if (seen) visible.Add(r); else visible.Remove(r);
                r.gameObject.SendMessage(seen ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
            }
            visible.RemoveWhere(r => r == null);
        }
    }
}
