// Stand-in for DOTween's DG.Tweening.ShortcutExtensions (tweens on a Transform).
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Builds Transform tweens by passing Tweener a function that reads the start value when it is
    /// called and returns a setter, which interpolates each axis linearly by t and rounds to whole
    /// numbers when snapping is set.
    /// </summary>
    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float t, bool snap)
        {
            float v = a + (b - a) * t;
            return snap ? (float)Math.Round(v) : v;
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float t, bool snap) =>
            new Vector3(Lerp(a.x, b.x, t, snap), Lerp(a.y, b.y, t, snap), Lerp(a.z, b.z, t, snap));

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 a = target.position;
                return t => target.position = Lerp(a, endValue, t, snapping);
            });
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float a = target.position.x;
                return t => { var p = target.position; p.x = Lerp(a, endValue, t, snapping); target.position = p; };
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float a = target.localPosition.x;
                return t => { var p = target.localPosition; p.x = Lerp(a, endValue, t, snapping); target.localPosition = p; };
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float a = target.localPosition.y;
                return t => { var p = target.localPosition; p.y = Lerp(a, endValue, t, snapping); target.localPosition = p; };
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 a = target.localScale;
                return t => target.localScale = Lerp(a, endValue, t, false);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        // Kills the tweens of this target; returns how many were killed.
        public static int DOKill(this Component target, bool complete = false) => TweenRunner.KillTarget(target, complete);
    }
}
