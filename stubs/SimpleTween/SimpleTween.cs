// Stands in for the SimpleTween package: tweens of float, int, Vector2, Vector3 and Color through a getter
// and a setter, advanced by the engine every frame on unscaled time, with Ease, Delay and OnCompleted.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SimpleTween
{
    public delegate void Callback ();
    public delegate float EasingFunction (float t);

    public static class Easing
    {
        public static float EaseLinear (float t) { return t; }
        public static float EaseIn (float t) { return t * t; }
        public static float EaseOut (float t) { return 1f - (1f - t) * (1f - t); }
        // Out to the target and back to the start.
        public static float EaseKick (float t) { return Mathf.Sin (t * Mathf.PI); }
    }

    public abstract class Tween
    {
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal bool started;
        internal bool removed;
        internal EasingFunction easing = Easing.EaseLinear;
        internal Callback completed;

        public Tween Ease (EasingFunction easing) { this.easing = easing ?? Easing.EaseLinear; return this; }
        public Tween Delay (float seconds) { delay = seconds; return this; }
        public Tween OnCompleted (Callback callback) { completed = callback; return this; }

        internal abstract void Begin ();
        internal abstract void Apply (float t);
    }

    sealed class Tween<T> : Tween
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly T target;
        readonly Func<T, T, float, T> lerp;
        T start;

        internal Tween (Func<T> getter, Action<T> setter, T target, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.target = target;
            this.lerp = lerp;
        }

        internal override void Begin () { start = getter (); }
        // T is the raw progress 0..1; the end lands exactly on the target unless the easing comes back.
        internal override void Apply (float t)
        {
            float eased = easing (t);
            setter (t >= 1f && eased == 1f ? target : lerp (start, target, eased));
        }
    }

    public static class SimpleTweener
    {
        static readonly List<Tween> tweens = new List<Tween> ();

        public static Tween AddTween<T> (Func<T> getter, Action<T> setter, T target, float duration)
        {
            var tween = new Tween<T> (getter, setter, target, Lerp<T> ()) { duration = duration };
            tweens.Add (tween);
            return tween;
        }

        public static void RemoveTween (Tween tween)
        {
            if (tween == null) return;
            tween.removed = true;
            tweens.Remove (tween);
        }

        static Func<T, T, float, T> Lerp<T> ()
        {
            object f;
            if (typeof (T) == typeof (float)) f = (Func<float, float, float, float>)((a, b, t) => a + (b - a) * t);
            else if (typeof (T) == typeof (int)) f = (Func<int, int, float, int>)((a, b, t) => (int)Math.Round (a + (b - a) * t));
            else if (typeof (T) == typeof (Vector2)) f = (Func<Vector2, Vector2, float, Vector2>)Vector2.LerpUnclamped;
            else if (typeof (T) == typeof (Vector3)) f = (Func<Vector3, Vector3, float, Vector3>)Vector3.LerpUnclamped;
            else if (typeof (T) == typeof (Color)) f = (Func<Color, Color, float, Color>)Color.LerpUnclamped;
            else throw new NotSupportedException ("SimpleTween cannot tween " + typeof (T).Name);
            return (Func<T, T, float, T>)f;
        }

        internal static void Reset () { tweens.Clear (); }

        // Called by the engine once a frame with the unscaled frame time.
        internal static void Advance (float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray ()) {
                if (tween.removed) continue;
                float dt = deltaTime;
                if (tween.delay > 0f) {
                    tween.delay -= dt;
                    if (tween.delay > 0f) continue;
                    dt = -tween.delay;
                    tween.delay = 0f;
                }
                try {
                    if (!tween.started) { tween.started = true; tween.Begin (); }
                    tween.elapsed += dt;
                    float t = tween.duration > 0f ? Mathf.Clamp01 (tween.elapsed / tween.duration) : 1f;
                    tween.Apply (t);
                    if (t < 1f || tween.removed) continue;
                    tweens.Remove (tween);
                    tween.removed = true;
                    tween.completed?.Invoke ();
                } catch (Exception e) {
                    tweens.Remove (tween);
                    tween.removed = true;
                    Debug.LogException (e);
                }
            }
        }
    }
}
