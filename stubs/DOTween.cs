// Stand-in for the DOTween tweening library (DG.Tweening): the three transform tweens the game
// uses, advanced each frame by the engine stand-in in scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal class Tween
        {
            public Transform target;
            public float duration, elapsed;
            public Action<float> apply;
        }

        internal static readonly List<Tween> tweens = new List<Tween>();

        public static void Init() { }

        internal static void Add(Transform target, float duration, Action<float> apply)
        {
            tweens.Add(new Tween { target = target, duration = duration, apply = apply });
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.elapsed += deltaTime;
                Finish(t, t.elapsed >= t.duration);
            }
        }

        /// <summary>Applies the tween at its current point, or at its end and drops it.</summary>
        internal static void Finish(Tween t, bool complete)
        {
            if (t.target == null) { tweens.Remove(t); return; }
            t.apply(complete || t.duration <= 0f ? 1f : t.elapsed / t.duration);
            if (complete) tweens.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static void DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale;
            DOTween.Add(target, duration, p => target.localScale = from + (new Vector3(endValue, endValue, endValue) - from) * p);
        }

        /// <summary>Moves the position at random, less as it goes, then puts it back.</summary>
        public static void DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness)
        {
            Vector3 home = target.localPosition;
            DOTween.Add(target, duration, p => target.localPosition = p >= 1f ? home
                : home + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0f) * (strength * (1f - p)));
        }

        public static void DOComplete(this Transform target)
        {
            foreach (DOTween.Tween t in DOTween.tweens.ToArray())
                if (t.target == target) DOTween.Finish(t, true);
        }
    }
}
