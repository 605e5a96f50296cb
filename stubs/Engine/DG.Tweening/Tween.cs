// Stand-in for the DOTween tweening library: the tween base class, Tweener and the callback delegate.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Something that plays over time once it is stepped by DOTween.Step.</summary>
    public abstract class Tween
    {
        internal bool alive = true;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal TweenCallback onComplete;

        /// <summary>Stops the tween for good; OnComplete is not called.</summary>
        public void Kill()
        {
            if (!alive)
            {
                return;
            }
            MarkKilled();
            DOTween.Remove(this);
        }

        internal virtual void MarkKilled()
        {
            alive = false;
        }

        /// <summary>
        /// Advances by dt. Returns true once the tween is over (completed, killed or dead);
        /// on completion dt is set to the time left over past its end, otherwise to 0.
        /// </summary>
        internal abstract bool Advance(ref float dt);

        internal void Complete()
        {
            alive = false;
            DOTween.Invoke(onComplete);
        }
    }

    /// <summary>A tween of one value of one target from its value at start to an end value.</summary>
    public class Tweener : Tween
    {
        private readonly UnityEngine.Object target;
        private readonly bool hasTarget;
        private readonly float duration;
        private readonly Action<Tweener> setup;
        private bool started;
        private float elapsed;

        internal Action<float> apply;
        internal Action finish;

        /// <summary>setup runs when the tween starts and sets apply (eased fraction) and finish.</summary>
        internal Tweener(UnityEngine.Object target, float duration, Action<Tweener> setup)
        {
            this.target = target;
            hasTarget = !ReferenceEquals(target, null);
            this.duration = duration;
            this.setup = setup;
        }

        internal override bool Advance(ref float dt)
        {
            if (!alive)
            {
                return true;
            }
            if (hasTarget && target == null)
            {
                alive = false;
                return true;
            }
            if (!started)
            {
                started = true;
                setup?.Invoke(this);
            }
            elapsed += dt;
            if (elapsed >= duration)
            {
                dt = elapsed - duration;
                finish?.Invoke();
                Complete();
                return true;
            }
            dt = 0f;
            apply?.Invoke(Evaluate(elapsed / duration));
            return false;
        }

        private float Evaluate(float t)
        {
            if (curve != null)
            {
                return curve.Evaluate(t);
            }
            switch (ease)
            {
                case Ease.OutCubic:
                    return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.OutCirc:
                    return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.OutBounce:
                    return Bounce(t);
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }

        private static float Bounce(float t)
        {
            const float n1 = 7.5625f;
            const float d1 = 2.75f;
            if (t < 1f / d1)
            {
                return n1 * t * t;
            }
            if (t < 2f / d1)
            {
                t -= 1.5f / d1;
                return n1 * t * t + 0.75f;
            }
            if (t < 2.5f / d1)
            {
                t -= 2.25f / d1;
                return n1 * t * t + 0.9375f;
            }
            t -= 2.625f / d1;
            return n1 * t * t + 0.984375f;
        }
    }
}
