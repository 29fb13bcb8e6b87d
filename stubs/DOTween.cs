// A small working replacement for DOTween (DG.Tweening): each tween moves its target from where it
// was to the end value over its duration, a step every frame, lands exactly on the end value and
// then calls onComplete. A tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        public TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Action<float> apply;
    }

    public class Tweener : Tween { }

    internal static class TweenRunner
    {
        static List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(UnityEngine.Object target, float duration, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(t);
            return t;
        }

        internal static void Tick(float dt)
        {
            foreach (var t in tweens.ToList())
            {
                if (t.target == null) { tweens.Remove(t); continue; }
                t.elapsed += dt;
                float k = t.duration <= 0 || t.elapsed >= t.duration - 1e-5f ? 1f : t.elapsed / t.duration;
                try
                {
                    t.apply(k);
                    if (k < 1f) continue;
                    tweens.Remove(t);
                    t.onComplete?.Invoke();
                }
                catch (Exception e) { tweens.Remove(t); UnityEngine.Debug.LogException(e); }
            }
        }

        internal static void Clear() { tweens.Clear(); }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float k) { return a + (b - a) * k; }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            var s = t.position;
            return TweenRunner.Add(t, duration, k => t.position = Vector3.LerpUnclamped(s, endValue, k));
        }
        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            var s = t.position.y;
            return TweenRunner.Add(t, duration, k => { var p = t.position; p.y = Lerp(s, endValue, k); t.position = p; });
        }
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            var s = t.localPosition;
            return TweenRunner.Add(t, duration, k => t.localPosition = Vector3.LerpUnclamped(s, endValue, k));
        }
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            var s = t.localPosition.y;
            return TweenRunner.Add(t, duration, k => { var p = t.localPosition; p.y = Lerp(s, endValue, k); t.localPosition = p; });
        }
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            var s = t.localScale;
            return TweenRunner.Add(t, duration, k => t.localScale = Vector3.LerpUnclamped(s, endValue, k));
        }
        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(Vector3.one * endValue, duration);
        }
        /// <summary>Shakes the scale round where it was, vibrato times, and ends back on it.</summary>
        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            var s = t.localScale;
            return TweenRunner.Add(t, duration, k =>
                t.localScale = k >= 1f ? s : s + Vector3.one * (strength * 0.5f * (float)Math.Sin(k * vibrato * Math.PI) * (fadeOut ? 1 - k : 1)));
        }
        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration)
        {
            var s = t.anchoredPosition.x;
            return TweenRunner.Add(t, duration, k => t.anchoredPosition = new Vector2(Lerp(s, endValue, k), t.anchoredPosition.y));
        }
        public static Tweener DOFade(this Text t, float endValue, float duration)
        {
            var s = t.color.a;
            return TweenRunner.Add(t, duration, k => { var c = t.color; c.a = Lerp(s, endValue, k); t.color = c; });
        }
        public static Tweener DOFade(this SpriteRenderer t, float endValue, float duration)
        {
            var s = t.color.a;
            return TweenRunner.Add(t, duration, k => { var c = t.color; c.a = Lerp(s, endValue, k); t.color = c; });
        }
    }
}
