// Stand-in for spine-unity's Spine.Unity.SkeletonAnimation: a skeleton whose AnimationState advances each
// frame by the (scaled) frame time times timeScale.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : SkeletonRenderer, ISkeletonPlayer
    {
        public float timeScale = 1f;
        // The game's own addition to SkeletonAnimation: advance on unscaled time.
        public bool IgnoreTimeScale;

        public AnimationState state => Runtime.state;
        public AnimationState AnimationState => Runtime.state;

        // The starting animation, played from Initialize; setting it plays it on track 0.
        public bool loop;
        [SerializeField] string _animationName;
        public string AnimationName
        {
            get => Runtime.state.GetCurrent(0)?.animation.name;
            set { _animationName = value; if (!string.IsNullOrEmpty(value)) Runtime.state.SetAnimation(0, value, loop); }
        }

        public override void Initialize(bool overwrite)
        {
            bool fresh = overwrite || !SkeletonRuntime.Exists(this);
            base.Initialize(overwrite);
            if (fresh && !string.IsNullOrEmpty(_animationName)) Runtime.state.SetAnimation(0, _animationName, loop);
        }

        float ISkeletonPlayer.FrameDelta => (IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale;
    }
}
