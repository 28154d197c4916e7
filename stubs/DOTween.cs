// Stand-in for DOTween (DG.Tweening): only the members the game's scripts call. A tween moves its
// value linearly to its target over its duration on the frame clock; a sequence plays its tweens
// in turn.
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
        internal float duration, delay, elapsed;
        internal TweenCallback onComplete;
        Func<Action<float>> begin;
        Action<float> apply;
        bool complete;

        /// <summary>begin reads the start value when the tween starts and gives the setter for 0..1.</summary>
        internal Tween(float duration, Func<Action<float>> begin)
        {
            this.duration = duration;
            this.begin = begin;
            DOTween.active.Add(this);
        }

        /// <summary>True once complete.</summary>
        internal virtual bool Step(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < delay)
                return false;
            apply ??= begin();
            // Progress here follows t directly with no easing, where DOTween's own default ease is
            // OutQuad unless another ease or default is set.
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            apply(t);
            return t >= 1 && Complete();
        }

        protected bool Complete()
        {
            complete = true;
            onComplete?.Invoke();
            return true;
        }

        public YieldInstruction WaitForCompletion() => new YieldInstruction { keepWaiting = () => !complete };
    }

    public class Sequence : Tween
    {
        List<Tween> tweens = new List<Tween>();

        internal Sequence() : base(0, null)
        {
        }

        public Sequence Append(Tween tween)
        {
            DOTween.active.Remove(tween);
            tweens.Add(tween);
            return this;
        }

        internal override bool Step(float deltaTime)
        {
            while (tweens.Count > 0)
            {
                if (!tweens[0].Step(deltaTime))
                    return false;
                tweens.RemoveAt(0);
                // Time left over after the finished tween is dropped, so the next tween makes no
                // progress this frame, where DOTween carries the surplus into it.
                deltaTime = 0;
            }
            return Complete();
        }
    }

    public static class DOTween
    {
        internal static List<Tween> active = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        internal static void Step(float deltaTime)
        {
            foreach (Tween tween in active.ToList())
            {
                if (tween.Step(deltaTime))
                    active.Remove(tween);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration) => new Tween(duration, () =>
        {
            Vector3 from = target.position;
            return t => target.position = from + (endValue - from) * t;
        });

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration) => new Tween(duration, () =>
        {
            Vector3 from = target.localPosition;
            return t => target.localPosition = from + (endValue - from) * t;
        });

        public static Tween DOColor(this Graphic target, Color endValue, float duration) => new Tween(duration, () =>
        {
            Color from = target.color;
            return t => target.color = Color.Lerp(from, endValue, t);
        });

        public static Tween DOFade(this Graphic target, float endValue, float duration) => new Tween(duration, () =>
        {
            Color from = target.color;
            return t => target.color = new Color(from.r, from.g, from.b, from.a + (endValue - from.a) * t);
        });

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.delay = delay;
            return tween;
        }
    }
}
