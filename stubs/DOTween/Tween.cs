/*
 * Stand-in for DOTween's Tween: one animation of a value over a duration, after an optional delay,
 * repeated for its loops, eased, with start, update and complete callbacks. DOTween's hidden
 * updater steps it each frame; once it completes (or its target is destroyed) it is killed.
 */
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal bool killed;

        /// <summary>The object animated by a shortcut; the tween dies with it.</summary>
        internal readonly UnityEngine.Object target;
        /// <summary>Reads the start values when the tween starts and returns what applies an eased position.</summary>
        private readonly Func<Action<float>> startup;
        private Action<float> apply;
        private float elapsed;
        private int completedLoops;

        protected Tween(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
        }

        /// <summary>Advances by dt seconds; returns false once the tween is dead.</summary>
        internal bool Step(float dt)
        {
            if (killed)
                return false;
            if ((object)target != null && target == null)
            {
                killed = true;
                return false;
            }
            try
            {
                if (delay > 0f)
                {
                    delay -= dt;
                    if (delay > 0f)
                        return true;
                    dt = -delay;
                    delay = 0f;
                }
                Start();
                elapsed += dt;
                while (duration > 0f && elapsed >= duration && (loops < 0 || completedLoops < loops - 1))
                {
                    elapsed -= duration;
                    completedLoops++;
                }
                float position = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
                apply(Evaluate(position));
                if (onUpdate != null)
                    onUpdate();
                if (position >= 1f && loops >= 0)
                    Finish();
            }
            catch (Exception e)
            {
                // As DOTween's safe mode does: a failing tween is logged and killed, the game goes on.
                Debug.LogWarning("DOTween: a tween was killed after an error: " + e);
                killed = true;
            }
            return !killed;
        }

        internal void Complete()
        {
            Start();
            apply(Evaluate(1f));
            Finish();
        }

        private void Start()
        {
            if (apply != null)
                return;
            apply = startup();
            if (onStart != null)
                onStart();
        }

        private void Finish()
        {
            killed = true;
            if (onComplete != null)
                onComplete();
        }

        private float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return In(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return 1f - In(1f - t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                default: return 1f - In(1f - t, 2);
            }
        }

        private static float In(float t, int power)
        {
            return (float)Math.Pow(t, power);
        }

        private static float InOut(float t, int power)
        {
            return t < 0.5f ? In(2f * t, power) / 2f : 1f - In(2f - 2f * t, power) / 2f;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup) : base(target, duration, startup)
        {
        }
    }
}
