// Stand-in for the DOTween tweening library: chained settings for tweens and sequences.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            t.curve = null;
            return t;
        }

        /// <summary>The overshoot is ignored; none of the supported eases use it.</summary>
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            return t.SetEase(ease);
        }

        /// <summary>The eased value is curve.Evaluate of the linear fraction; it may go past 1.</summary>
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
        {
            t.curve = curve;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Tweens play on their own from the next step; this only returns the tween.</summary>
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }
    }
}
