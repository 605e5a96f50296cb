// Stand-in for the DOTween tweening library: the DO... shortcuts on Transform and CanvasGroup.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// The move shortcuts here take no snapping argument, whereas DOTween's take an optional
        /// one that rounds values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 to, float duration)
        {
            return Vector(target, duration, () => target.position, v => target.position = v, from => to);
        }

        public static Tweener DOMoveX(this Transform target, float to, float duration)
        {
            return Vector(target, duration, () => target.position, v => target.position = v,
                from => new Vector3(to, from.y, from.z));
        }

        public static Tweener DOMoveY(this Transform target, float to, float duration)
        {
            return Vector(target, duration, () => target.position, v => target.position = v,
                from => new Vector3(from.x, to, from.z));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 to, float duration)
        {
            return Vector(target, duration, () => target.localPosition, v => target.localPosition = v, from => to);
        }

        public static Tweener DOScale(this Transform target, Vector3 to, float duration)
        {
            return Vector(target, duration, () => target.localScale, v => target.localScale = v, from => to);
        }

        public static Tweener DOScaleY(this Transform target, float to, float duration)
        {
            return Vector(target, duration, () => target.localScale, v => target.localScale = v,
                from => new Vector3(from.x, to, from.z));
        }

        /// <summary>Turns each euler axis the shortest way to endEuler.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endEuler, float duration)
        {
            return Vector(target, duration, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v),
                from => new Vector3(
                    from.x + Mathf.DeltaAngle(from.x, endEuler.x),
                    from.y + Mathf.DeltaAngle(from.y, endEuler.y),
                    from.z + Mathf.DeltaAngle(from.z, endEuler.z)));
        }

        /// <summary>
        /// Swings the scale by punch and back with 10 vibrations of decaying amplitude,
        /// ending exactly on the starting scale.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration)
        {
            const float vibrato = 10f;
            // Vibrato is fixed at 10 and there is no elasticity argument, whereas DOTween's
            // DOPunchScale takes both as optional parameters, with vibrato defaulting to 10.
            return DOTween.Add(new Tweener(target, duration, tw =>
            {
                Vector3 from = target.localScale;
                tw.apply = e => target.localScale = from + punch * (Mathf.Sin(e * vibrato * Mathf.PI) * (1f - e));
                tw.finish = () => target.localScale = from;
            }));
        }

        public static Tweener DOFade(this CanvasGroup target, float to, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, tw =>
            {
                float from = target.alpha;
                tw.apply = e => target.alpha = from + (to - from) * e;
                tw.finish = () => target.alpha = to;
            }));
        }

        private static Tweener Vector(UnityEngine.Object target, float duration, Func<Vector3> get,
            Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            return DOTween.Add(new Tweener(target, duration, tw =>
            {
                Vector3 from = get();
                Vector3 to = end(from);
                tw.apply = e => set(Vector3.LerpUnclamped(from, to, e));
                tw.finish = () => set(to);
            }));
        }
    }
}
