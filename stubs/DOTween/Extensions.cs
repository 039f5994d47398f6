// Stand-in for DOTween's DG.Tweening.ShortcutExtensions and TweenSettingsExtensions: the Transform/Material shortcuts and the settings chained on a tween.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Create<Vector3, Vector3, VectorOptions>(target, endValue, duration, () => target.localScale, (s, e, f) => target.localScale = s + (e - s) * f);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Create<Vector3, Vector3, VectorOptions>(target, endValue, duration, () => target.position, (s, e, f) => target.position = s + (e - s) * f);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Create<Vector3, Vector3, VectorOptions>(target, endValue, duration, () => target.localPosition, (s, e, f) => target.localPosition = s + (e - s) * f);
        }

        /// <summary>Moves only local x; y and z keep whatever they are at each update.</summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Create<Vector3, Vector3, VectorOptions>(target, new Vector3(endValue, 0f, 0f), duration, () => target.localPosition, (s, e, f) =>
            {
                Vector3 v = target.localPosition;
                v.x = s.x + (e.x - s.x) * f;
                target.localPosition = v;
            });
        }

        /// <summary>Moves only local y; x and z keep whatever they are at each update.</summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Create<Vector3, Vector3, VectorOptions>(target, new Vector3(0f, endValue, 0f), duration, () => target.localPosition, (s, e, f) =>
            {
                Vector3 v = target.localPosition;
                v.y = s.y + (e.y - s.y) * f;
                target.localPosition = v;
            });
        }

        /// <summary>Fast mode: each Euler angle turns the short way round to the end rotation.</summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Create<Quaternion, Vector3, QuaternionOptions>(target, endValue, duration, () => target.localEulerAngles, (s, e, f) =>
                target.localRotation = Quaternion.Euler(s + new Vector3(ShortDelta(s.x, e.x), ShortDelta(s.y, e.y), ShortDelta(s.z, e.z)) * f));
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, float duration)
        {
            return DOTween.Create<Color, Color, ColorOptions>(target, endValue, duration, () => target.color, (s, e, f) => target.color = s + (e - s) * f);
        }

        /// <summary>Sends every tween of this target to its end value and fires its OnComplete; returns how many.</summary>
        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            return DOTween.Complete(target);
        }

        static float ShortDelta(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        /// <summary>True: the tween runs on unscaled time, independent of Time.timeScale.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
