// Stand-in for spine-unity's Spine.Unity.SkeletonGraphic: a UI Graphic (its color comes from Graphic) with a
// skeleton whose AnimationState advances each frame by the scaled frame time times timeScale.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : Graphic, ISkeletonPlayer
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public float timeScale = 1f;

        SkeletonRuntime Runtime => SkeletonRuntime.Get(this, skeletonDataAsset, false);

        public Skeleton Skeleton => Runtime.skeleton;
        public AnimationState AnimationState => Runtime.state;

        // Rebuilds the skeleton and animation state from skeletonDataAsset (handlers on the old state are dropped).
        public void Initialize(bool overwrite)
        {
            if (!overwrite && SkeletonRuntime.Exists(this)) return;
            var rt = SkeletonRuntime.Get(this, skeletonDataAsset, true);
            if (!string.IsNullOrEmpty(initialSkinName)) rt.skeleton.SetSkin(initialSkinName);
        }

        void Awake() => Initialize(false);

        float ISkeletonPlayer.FrameDelta => Time.deltaTime * timeScale;
    }
}
