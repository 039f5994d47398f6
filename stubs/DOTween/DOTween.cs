// Stand-in for DOTween's DG.Tweening.DOTween: creates tweens and ticks them from a hidden MonoBehaviour on a DontDestroyOnLoad GameObject.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static DOTweenComponent component;

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Create<float, float, FloatOptions>(null, endValue, duration, () => getter(), (s, e, f) => setter(s + (e - s) * f));
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Create<Color, Color, ColorOptions>(null, endValue, duration, () => getter(), (s, e, f) => setter(s + (e - s) * f));
        }

        internal static int Complete(object target)
        {
            int count = 0;
            if (component != null)
            {
                foreach (Tween tween in component.tweens.ToArray())
                {
                    if (!tween.killed && tween.target == target)
                    {
                        tween.Advance(float.PositiveInfinity);
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>Makes a tween and starts it playing; it takes its start value on its first update.</summary>
        internal static TweenerCore<T1, T2, TOptions> Create<T1, T2, TOptions>(object target, T2 endValue, float duration, Func<T2> read, Action<T2, T2, float> write) where TOptions : struct
        {
            var tween = new TweenerCore<T1, T2, TOptions> { target = target, endValue = endValue, duration = duration, read = read, write = write };
            if (component == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                component = go.AddComponent<DOTweenComponent>();
            }
            component.tweens.Add(tween);
            return tween;
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The hidden updater: each frame advances the playing tweens by scaled or unscaled time and drops the finished ones and those whose target was destroyed.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                UnityEngine.Object unityTarget = tween.target as UnityEngine.Object;
                if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
                {
                    tween.killed = true;
                }
                if (!tween.killed && tween.isPlaying)
                {
                    tween.Advance(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }
}
