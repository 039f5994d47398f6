// Stand-in for DOTween's tween types (DG.Tweening.Tween/Tweener, DG.Tweening.Core.TweenerCore, Ease, delegates): a tween interpolates from the value at its first update to its end value.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc,
        InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }

    public enum RotateMode
    {
        /// <summary>
        /// Only Fast exists here, whereas DOTween's RotateMode also has FastBeyond360, WorldAxisAdd
        /// and LocalAxisAdd.
        /// </summary>
        Fast
    }

    /// <summary>A running tween: its target, duration, ease, time mode and completion callback.</summary>
    public abstract class Tween
    {
        public object target;
        public bool isIndependentUpdate;
        public TweenCallback onComplete;
        internal float duration;
        internal float elapsed;
        internal Ease easeType = Ease.OutQuad;
        internal bool isPlaying = true;
        internal bool started;
        internal bool killed;

        internal abstract void Startup();
        internal abstract void Apply(float fraction);

        /// <summary>Advances by dt seconds; at the end applies the end value, fires OnComplete and is killed.</summary>
        internal void Advance(float dt)
        {
            try
            {
                if (!started)
                {
                    started = true;
                    Startup();
                }
                elapsed += dt;
                bool done = elapsed >= duration;
                Apply(done ? 1f : Easing.Evaluate(easeType, elapsed / duration));
                if (done)
                {
                    killed = true;
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                }
            }
            catch (Exception e)
            {
                killed = true;
                UnityEngine.Debug.LogException(e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    /// <summary>The ease curves: each In curve f gives Out as 1 - f(1 - t) and InOut as its two halves.</summary>
    internal static class Easing
    {
        internal static float Evaluate(Ease ease, float t)
        {
            // Linear, Unset and every ease from Flash onward give a straight line here, whereas in
            // DOTween the Flash eases flash back and forth over the tween.
            if (ease == Ease.Linear || ease == Ease.Unset || ease >= Ease.Flash)
            {
                return t;
            }
            int family = ((int)ease - (int)Ease.InSine) / 3;
            switch (((int)ease - (int)Ease.InSine) % 3)
            {
                case 0: return In(family, t);
                case 1: return 1f - In(family, 1f - t);
                default: return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
            }
        }

        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case 1: return t * t;
                case 2: return t * t * t;
                case 3: return t * t * t * t;
                case 4: return t * t * t * t * t;
                case 5: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case 6: return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case 7: return t <= 0f || t >= 1f ? t : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
                case 8: return t * t * (2.70158f * t - 1.70158f);
                default: return 1f - OutBounce(1f - t);
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A tween of one value: read at start-up, then written from start, end and the eased fraction.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 startValue;
        public T2 endValue;
        internal Func<T2> read;
        internal Action<T2, T2, float> write;

        internal override void Startup()
        {
            startValue = read();
        }

        internal override void Apply(float fraction)
        {
            write(startValue, endValue, fraction);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct ColorOptions { }
    public struct VectorOptions { }
    public struct QuaternionOptions { }
}
