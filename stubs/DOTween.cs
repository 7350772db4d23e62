// Stand-in for DOTween (DG.Tweening): tweens advanced by the stand-in engine's frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Linear = 0
    }

    public class Tweener
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal Action<float> apply;

        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < delay)
                return false;
            // The fraction is applied as it is, so motion is linear; DOTween's own default ease is
            // OutQuad.
            float t = duration <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
            apply(t);
            return t >= 1f;
        }
    }

    public static class DOTween
    {
        private static readonly List<Tweener> tweens = new List<Tweener>();

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int start = getter();
            return Add(null, duration, t => setter((int)Math.Round(start + (endValue - start) * t)));
        }

        internal static Tweener Add(object target, float duration, Action<float> apply)
        {
            Engine.frameTick -= Update;
            Engine.frameTick += Update;
            var tween = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        internal static int Kill(object target, bool complete)
        {
            var killed = tweens.Where(t => t.target == target).ToList();
            foreach (var tween in killed)
            {
                tweens.Remove(tween);
                if (complete)
                    tween.apply(1f);
            }
            return killed.Count;
        }

        private static void Update(float deltaTime)
        {
            foreach (var tween in tweens.ToList())
            {
                if (tween.Advance(deltaTime))
                    tweens.Remove(tween);
            }
            if (tweens.Count == 0)
                Engine.frameTick -= Update;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored, while DOTween rounds the values to whole numbers when
        /// it is true.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 start = target.anchoredPosition;
            return DOTween.Add(target, duration, t => target.anchoredPosition = Vector2.Lerp(start, endValue, t));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tweener
        {
            t.delay = delay;
            return t;
        }

        /// <summary>Every tween here is linear.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tweener
        {
            return t;
        }
    }
}
