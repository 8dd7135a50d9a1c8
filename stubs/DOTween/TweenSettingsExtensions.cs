// Stand-in for DOTween's DG.Tweening.TweenSettingsExtensions (chained settings of a tween).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // -1 loops forever (restarting each loop), so OnComplete never fires.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }
    }
}
