// Stand-in for DOTween (DG.Tweening): only the members that src/ calls. A tween moves its value
// frame by frame over its duration (linear), ends on the end value (a punch back at its start),
// then runs its OnComplete. Player.Frame advances the tweens; one whose target is destroyed stops.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal Transform target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal Action onComplete;

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class DOTween
    {
        private static readonly List<Tweener> tweens = new List<Tweener>();

        public static Tweener ToAlpha(Func<Color> getter, Action<Color> setter, float endValue, float duration)
        {
            float from = getter().a;
            return Add(null, duration, part =>
            {
                Color color = getter();
                color.a = from + (endValue - from) * part;
                setter(color);
            });
        }

        internal static Tweener Add(Transform target, float duration, Action<float> apply)
        {
            Tweener tween = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tweener tween in tweens.ToList())
            {
                if (tween.target != null && tween.target.isDestroyed)
                {
                    tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += deltaTime;
                float part = Math.Min(1, tween.elapsed / tween.duration);
                Player.Safely(() => tween.apply(part));
                if (part >= 1)
                {
                    tweens.Remove(tween);
                    if (tween.onComplete != null)
                    {
                        Player.Safely(tween.onComplete);
                    }
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.y;
            return DOTween.Add(target, duration, part =>
            {
                Vector3 now = target.localPosition;
                target.localPosition = new Vector3(now.x, from + (endValue - from) * part, now.z);
            });
        }

        /// <summary>Out along punch and back to the start.</summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration)
        {
            Vector3 from = target.localPosition;
            return DOTween.Add(target, duration, part => target.localPosition = from + punch * (float)Math.Sin(Math.PI * part));
        }
    }
}
