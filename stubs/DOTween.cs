// Stand-in for DG.Tweening (DOTween): plain replacement so the game's scripts run without Unity.
// Tweens advance by Time.deltaTime in each frame after the one they are made in, write their value
// each frame (the start value is read when they begin) and call OnComplete once at the end. A tween
// whose target object is destroyed stops silently. The default ease is Linear.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only Linear and InSine exist here. A tween with no SetEase eases Linear, since the ease
    /// field starts at its first value; DOTween's own default ease is OutQuad.
    /// </summary>
    public enum Ease
    {
        Linear,
        InSine
    }

    public abstract class Tween
    {
        // What Advance returns while running, and when the target is gone.
        internal const float Running = -1f;
        internal const float Killed = -2f;

        internal Ease ease;
        internal TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal int createdFrame = Engine.CurrentFrame;

        internal bool TargetGone
        {
            get { return !(target is null) && target == null; }
        }

        // Advances by dt: Running, Killed, or (at the end) the time left over (zero or more).
        internal abstract float Advance(float dt);

        internal float Complete(float leftover)
        {
            if (onComplete != null)
            {
                onComplete();
            }
            return leftover;
        }
    }

    public class Tweener : Tween
    {
        private readonly float duration;
        private readonly Action begin;
        private readonly Action<float> apply;
        private float elapsed;
        private bool begun;

        internal Tweener(float duration, UnityEngine.Object target, Action begin, Action<float> apply)
        {
            this.duration = duration;
            this.target = target;
            this.begin = begin;
            this.apply = apply;
        }

        internal override float Advance(float dt)
        {
            if (TargetGone)
            {
                return Killed;
            }
            if (!begun)
            {
                begun = true;
                begin?.Invoke();
            }
            elapsed += dt;
            if (elapsed >= duration)
            {
                apply?.Invoke(1f);
                return Complete(elapsed - duration);
            }
            float t = elapsed / duration;
            apply?.Invoke(ease == Ease.InSine ? 1f - (float)Math.Cos(t * Math.PI / 2) : t);
            return Running;
        }
    }

    /// <summary>Plays its tweens and intervals one after the other.</summary>
    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> items = new List<Tween>();
        private int index;

        /// <summary>
        /// Sequence eases nothing: SetEase on a Sequence only stores a value that Advance never
        /// reads, so each item plays with its own ease. In DOTween, an ease set on a Sequence
        /// shapes the timing of the whole sequence.
        /// </summary>
        internal override float Advance(float dt)
        {
            while (index < items.Count)
            {
                float left = items[index].Advance(dt);
                if (left < 0f)
                {
                    return left;
                }
                dt = left;
                index++;
            }
            return Complete(dt);
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> running = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// <summary>Tweens only the alpha of the colour the getter reads.</summary>
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Alpha(setter.Target as UnityEngine.Object, getter, setter, endValue, duration);
        }

        // target: the object whose destruction kills the tween.
        internal static Tweener Alpha(UnityEngine.Object target, DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            float start = 0f;
            return Add(new Tweener(duration, target,
                () => start = getter().a,
                t =>
                {
                    Color color = getter();
                    color.a = start + (endValue - start) * t;
                    setter(color);
                }));
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            running.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            running.Remove(tween);
        }

        internal static void Tick()
        {
            foreach (Tween tween in running.ToArray())
            {
                if (tween.createdFrame >= Time.frameCount || !running.Contains(tween))
                {
                    continue;
                }
                float result;
                try
                {
                    result = tween.Advance(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogError("DOTween: a tween failed and was killed: " + e);
                    result = Tween.Killed;
                }
                if (result != Tween.Running)
                {
                    running.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = new Vector3();
            return DOTween.Add(new Tweener(duration, target,
                () => start = target.localPosition,
                t => target.localPosition = new Vector3(start.x + (endValue.x - start.x) * t, start.y + (endValue.y - start.y) * t, start.z + (endValue.z - start.z) * t)));
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Alpha(target, () => target.color, color => target.color = color, endValue, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// This stub has two eases, so any other DOTween ease name would not compile against it.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>The tween then plays inside the sequence only.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            DOTween.Remove(t);
            s.items.Add(t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.items.Add(new Tweener(interval, null, null, null));
            return s;
        }
    }
}
