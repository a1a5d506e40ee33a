// Stand-in for DOTween's update loop: the engine stand-in calls Step once a frame.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    internal static class TweenRunner
    {
        static List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(Tweener t)
        {
            tweens.Add(t);
            return t;
        }

        // Drops the target's tweens without their OnComplete; returns how many.
        internal static int Kill(UnityEngine.Object target)
        {
            int count = 0;
            foreach (Tweener t in tweens)
            {
                if (!t.killed && ReferenceEquals(t.target, target))
                {
                    t.killed = true;
                    count++;
                }
            }
            tweens.RemoveAll(t => t.killed);
            return count;
        }

        /// <summary>
        /// Advances every tween made before this step; tweens made during it start next step.
        /// </summary>
        internal static void Step()
        {
            float dt = UnityEngine.Time.deltaTime;
            float udt = UnityEngine.Time.unscaledDeltaTime;
            foreach (Tweener t in tweens.ToArray())
            {
                if (t.killed)
                {
                    continue;
                }
                // A destroyed target drops its tweens silently.
                if (t.target == null)
                {
                    t.killed = true;
                    continue;
                }
                try
                {
                    if (t.Advance(t.unscaled ? udt : dt))
                    {
                        t.killed = true;
                        t.Complete();
                    }
                }
                catch (Exception e)
                {
                    // Printed to stderr (and counted) like any script exception.
                    t.killed = true;
                    UnityEngine.Engine.Report(e);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static void Reset()
        {
            foreach (Tweener t in tweens)
            {
                t.killed = true;
            }
            tweens.Clear();
        }
    }
}
