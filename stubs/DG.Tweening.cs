// Stand-in for DG.Tweening (the tweening library): DOScale, DOMove, DOLocalMove and DOColor move
// their value to its end over the duration on the engine's frames, then run OnComplete. A tween
// whose target is destroyed stops; DOKill stops a target's tweens without completing them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        static bool hooked;

        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Action<float> apply;
        float elapsed;
        TweenCallback complete;

        internal Tween(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            if (!hooked)
            {
                hooked = true;
                Engine.onFrame += Tick;
            }
            running.Add(this);
        }

        public Tween OnComplete(TweenCallback action)
        {
            complete = action;
            return this;
        }

        internal static int Kill(UnityEngine.Object target) => running.RemoveAll(tween => tween.target == target);

        static void Tick()
        {
            foreach (Tween tween in running.ToArray())
            {
                if (tween.target == null)
                {
                    running.Remove(tween);
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                float t = tween.duration <= 0 ? 1 : Math.Min(1, tween.elapsed / tween.duration);
                tween.apply(t);
                if (t >= 1)
                {
                    running.Remove(tween);
                    tween.complete?.Invoke();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 from, Vector3 to, float t) => from + (to - from) * t;

        public static Tween DOScale(this Transform transform, Vector3 endValue, float duration)
        {
            Vector3 from = transform.localScale;
            return new Tween(transform, duration, t => transform.localScale = Lerp(from, endValue, t));
        }

        public static Tween DOMove(this Transform transform, Vector3 endValue, float duration)
        {
            Vector3 from = transform.position;
            return new Tween(transform, duration, t => transform.position = Lerp(from, endValue, t));
        }

        public static int DOKill(this Component target) => Tween.Kill(target);

        public static Tween DOLocalMove(this Transform transform, Vector3 endValue, float duration)
        {
            Vector3 from = transform.localPosition;
            return new Tween(transform, duration, t => transform.localPosition = Lerp(from, endValue, t));
        }

        public static Tween DOColor(this Image image, Color endValue, float duration)
        {
            Color from = image.color;
            return new Tween(image, duration, t => image.color = new Color(
                from.r + (endValue.r - from.r) * t, from.g + (endValue.g - from.g) * t,
                from.b + (endValue.b - from.b) * t, from.a + (endValue.a - from.a) * t));
        }
    }
}
