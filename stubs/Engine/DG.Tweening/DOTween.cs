// Stand-in for the DOTween tweening library: the manager that plays every active tween.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T t) where T : Tween
        {
            active.Add(t);
            return t;
        }

        internal static void Remove(Tween t)
        {
            active.Remove(t);
        }

        /// <summary>Runs a callback; an exception is written to the error output and swallowed.</summary>
        internal static void Invoke(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine(exception.ToString());
            }
        }

        /// <summary>Advances every active tween by the scaled frame time; called once per frame.</summary>
        internal static void Step(float deltaTime)
        {
            if (deltaTime <= 0f || active.Count == 0)
            {
                return;
            }
            // Callbacks create, kill and append tweens while this runs, so work on a copy.
            Tween[] current = active.ToArray();
            foreach (Tween t in current)
            {
                if (!t.alive || !active.Contains(t))
                {
                    continue;
                }
                bool done;
                try
                {
                    float dt = deltaTime;
                    done = t.Advance(ref dt);
                }
                catch (Exception exception)
                {
                    Console.Error.WriteLine(exception.ToString());
                    t.MarkKilled();
                    done = true;
                }
                if (done)
                {
                    active.Remove(t);
                }
            }
        }

        /// <summary>Kills every tween without calling any callback.</summary>
        internal static void KillAll()
        {
            foreach (Tween t in active)
            {
                t.MarkKilled();
            }
            active.Clear();
        }
    }
}
