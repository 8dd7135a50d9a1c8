// Stand-in for DOTween's DG.Tweening.DOVirtual (tweens without a target).
namespace DG.Tweening
{
    public static class DOVirtual
    {
        // Calls back after delay seconds; by default the delay runs on unscaled time.
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return new Tweener(null, delay, null) { ignoreTimeScale = ignoreTimeScale }.OnComplete(callback);
        }
    }
}
