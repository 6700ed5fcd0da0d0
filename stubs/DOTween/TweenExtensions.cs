/*
 * Stand-in for DOTween's tween settings and controls, as extension methods (so that, as in DOTween,
 * Kill, IsActive and IsPlaying are safe on a null tween).
 */
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>-1 loops for ever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Stops the tween; with complete, it first jumps to its end and calls OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed)
                return;
            if (complete)
                t.Complete();
            t.killed = true;
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && !t.killed;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && !t.killed;
        }

        /// <summary>For a coroutine: waits until the tween has completed or been killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return new WaitWhile(() => t.IsActive());
        }
    }
}
