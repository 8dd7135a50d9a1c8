// Stand-in for DOTween's DG.Tweening.TweenExtensions (control of a tween).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) t.Kill(complete);
        }
    }
}
