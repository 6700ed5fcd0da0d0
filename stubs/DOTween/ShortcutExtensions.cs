/*
 * Stand-in for DOTween's shortcuts: tweens of a component's own value (colour, fill, alpha,
 * position, size, rotation) from its value when the tween starts to the given end value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut reads the component's current value on its first step, then sets a value
    /// interpolated from it to the end value, through DOTween.Add.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Shortcut(target, duration, () => target.color, c => target.color = c, endValue, LerpColor);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return Shortcut(target, duration, () => target.color, c => target.color = c, endValue, LerpColor);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Shortcut(target, duration, () => target.fillAmount, v => target.fillAmount = v, endValue, LerpFloat);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Shortcut(target, duration, () => target.alpha, v => target.alpha = v, endValue, LerpFloat);
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return Shortcut(target, duration, () => target.orthographicSize, v => target.orthographicSize = v, endValue, LerpFloat);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Shortcut(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = Snap(v, snapping), endValue,
                (a, b, t) => a + (b - a) * t);
        }

        public static Tweener DOMinSize(this LayoutElement target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Shortcut(target, duration, () => new Vector2(target.minWidth, target.minHeight),
                v =>
                {
                    v = Snap(v, snapping);
                    target.minWidth = v.x;
                    target.minHeight = v.y;
                }, endValue, (a, b, t) => a + (b - a) * t);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Shortcut(target, duration, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue,
                (a, b, t) => a + (b - a) * t);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector3 from = target.localEulerAngles;
                // This stub turns each Euler axis separately. DOTween builds the turn as a
                // quaternion instead, so when a turn uses more than one axis, the path here
                // differs from DOTween's.
                Vector3 by = mode == RotateMode.LocalAxisAdd ? endValue
                    : new Vector3(Turn(endValue.x - from.x), Turn(endValue.y - from.y), Turn(endValue.z - from.z));
                return t => target.localEulerAngles = from + by * t;
            }));
        }

        /// <summary>Kills every tween of this component; with complete, each first jumps to its end.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        private static Tweener Shortcut<T>(UnityEngine.Object target, float duration, Func<T> getter, Action<T> setter, T endValue,
            Func<T, T, float, T> lerp)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                T from = getter();
                return t => setter(lerp(from, endValue, t));
            }));
        }

        private static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        private static Color LerpColor(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        /// <summary>The shortest signed turn for an angle difference.</summary>
        private static float Turn(float degrees)
        {
            degrees %= 360f;
            return degrees > 180f ? degrees - 360f : degrees < -180f ? degrees + 360f : degrees;
        }

        private static Vector2 Snap(Vector2 v, bool snapping)
        {
            return snapping ? new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y)) : v;
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }
    }
}
