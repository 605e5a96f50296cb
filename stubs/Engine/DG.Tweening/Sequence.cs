// Stand-in for the DOTween tweening library: a sequence of tweens, callbacks and intervals.
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>Plays its elements one after another, then fires its OnComplete.</summary>
    public class Sequence : Tween
    {
        private readonly List<Tween> elements = new List<Tween>();
        private int index;

        internal Sequence()
        {
        }

        /// <summary>Takes t out of independent play and runs it after everything before it.</summary>
        public Sequence Append(Tween t)
        {
            if (t != null)
            {
                DOTween.Remove(t);
                elements.Add(t);
            }
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            Tweener element = new Tweener(null, 0f, null);
            element.onComplete = callback;
            elements.Add(element);
            return this;
        }

        public Sequence AppendInterval(float seconds)
        {
            elements.Add(new Tweener(null, seconds, null));
            return this;
        }

        internal override void MarkKilled()
        {
            alive = false;
            foreach (Tween element in elements)
            {
                element.MarkKilled();
            }
        }

        internal override bool Advance(ref float dt)
        {
            while (alive && index < elements.Count)
            {
                if (!elements[index].Advance(ref dt))
                {
                    return false;
                }
                index++;
            }
            if (!alive)
            {
                return true;
            }
            Complete();
            return true;
        }
    }
}
