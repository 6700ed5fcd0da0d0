/*
 * Stand-in for DOTween's static entry: DOTween.To builds a tween of a value reached through a
 * getter/setter, and every tween is handed to a hidden updater object (created on first use, kept
 * across scenes) whose Update steps the live tweens by the frame's scaled time. DOTween.Kill stops
 * the live tweens of one target.
 */
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static Updater updater;

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new Tweener(null, duration, () =>
            {
                int from = getter();
                return t => setter((int)System.Math.Round(from + (endValue - from) * t));
            }));
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(new Tweener(null, duration, () => t => setter(startValue + (endValue - startValue) * t)));
        }

        /// <summary>Kills the live tweens of a target; returns how many.</summary>
        public static int Kill(object target, bool complete = false)
        {
            if (updater == null)
                return 0;
            int killed = 0;
            foreach (Tween tween in updater.tweens.ToArray())
            {
                if (ReferenceEquals(tween.target, target) && tween.IsActive())
                {
                    tween.Kill(complete);
                    killed++;
                }
            }
            return killed;
        }

        internal static Tweener Add(Tweener tween)
        {
            if (updater == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<Updater>();
            }
            updater.tweens.Add(tween);
            return tween;
        }

        /// <summary>The hidden object that steps the tweens on the player loop.</summary>
        private class Updater : MonoBehaviour
        {
            internal readonly List<Tween> tweens = new List<Tween>();

            private void Update()
            {
                // Callbacks may add tweens: those start stepping next frame.
                foreach (Tween tween in tweens.ToArray())
                {
                    if (!tween.Step(Time.deltaTime))
                        tweens.Remove(tween);
                }
            }
        }
    }
}
