// Stand-in for DOTween (DG.Tweening), the tween plug-in: sequences and the DOMove/DOColor tweens that src plays, changing
// the values over the player's time. Eases other than Linear and the quad ones run linear.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, Flash, InFlash, OutFlash, InOutFlash }

    public abstract class Tween
    {
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal bool nested, started, killed;
        float elapsed;

        internal abstract float Length { get; }

        internal abstract void Begin();

        internal abstract void Apply(float position);

        /// <summary>Moves the tween to <paramref name="position"/> seconds from its start; false when it is over.</summary>
        internal bool Goto(float position)
        {
            if (killed) return false;
            if (!started)
            {
                started = true;
                Begin();
            }
            Apply(Math.Min(position, Length));
            return position < Length;
        }

        internal void Play()
        {
            Player.tickers.Add(() =>
            {
                if (nested || killed) return false;
                elapsed += Time.deltaTime;
                return elapsed < delay || Goto(elapsed - delay);
            });
        }

        internal float Eased(float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                default: return t;
            }
        }

    }

    public class Tweener : Tween
    {
        readonly Func<bool> alive;
        readonly Action begin;
        readonly Action<float> set;
        readonly float duration;

        internal Tweener(float duration, Func<bool> alive, Action begin, Action<float> set)
        {
            this.duration = duration;
            this.alive = alive;
            this.begin = begin;
            this.set = set;
            Play();
        }

        internal override float Length { get { return duration; } }

        internal override void Begin() { begin(); }

        internal override void Apply(float position)
        {
            if (!alive()) killed = true;
            else set(Eased(duration > 0f ? position / duration : 1f));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        float end, lastStart;

        internal Sequence()
        {
            ease = Ease.Linear;
            Play();
        }

        internal void Add(Tween tween, float at)
        {
            tween.nested = true;
            items.Add(new KeyValuePair<float, Tween>(at, tween));
            lastStart = at;
            end = Math.Max(end, at + tween.delay + tween.Length);
        }

        internal float End { get { return end; } set { end = value; } }

        internal float LastStart { get { return lastStart; } }

        internal override float Length { get { return end; } }

        internal override void Begin() { }

        internal override void Apply(float position)
        {
            foreach (var item in items)
                if (position >= item.Key + item.Value.delay) item.Value.Goto(position - item.Key - item.Value.delay);
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t, s.End);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Add(t, s.LastStart);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.End += interval;
            return s;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static float Duration(this Tween t, bool includeLoops = true) { return t.Length; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(duration, () => target != null, () => from = target.position,
                t => target.position = Vector3.Lerp(from, endValue, t));
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = Color.white;
            return new Tweener(duration, () => target != null, () => from = target.color,
                t => target.color = Color.Lerp(from, endValue, t));
        }
    }
}
