// Stand-in for spine-unity's Spine.Unity.SkeletonRenderer: a component holding a skeleton built from its
// SkeletonDataAsset (no drawing).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        internal SkeletonRuntime Runtime => SkeletonRuntime.Get(this, skeletonDataAsset, false);

        public Skeleton skeleton => Runtime.skeleton;
        public Skeleton Skeleton => Runtime.skeleton;

        // Rebuilds the skeleton and animation state from skeletonDataAsset (handlers on the old state are dropped).
        public virtual void Initialize(bool overwrite)
        {
            if (overwrite || !SkeletonRuntime.Exists(this)) SkeletonRuntime.Get(this, skeletonDataAsset, true);
        }

        protected virtual void Awake() => Initialize(false);
    }
}
