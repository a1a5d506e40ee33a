// Stand-in for DOTween's Tweener, Ease, LoopType and TweenCallback (DG.Tweening).
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutBack, InOutBack }

    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// One running tween: apply sets the target at a progress of 0 (start) to 1 (end value).
    /// </summary>
    public class Tweener
    {
        internal UnityEngine.Object target;
        internal bool unscaled;
        internal bool killed;
        float duration;
        double elapsed; // double, so 60 steps of 1/60 s reach 1 s
        Action<float> apply;
        Ease ease = Ease.Linear;
        int loops = 1;
        LoopType loopType = LoopType.Restart;
        TweenCallback onComplete;

        internal Tweener(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        // -1 loops forever.
        public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // true: runs on unscaled time (goes on while Time.timeScale is 0).
        public Tweener SetUpdate(bool isIndependentUpdate)
        {
            unscaled = isIndependentUpdate;
            return this;
        }

        /// <summary>
        /// Moves time on by dt and sets the value; true once the last value is set.
        /// </summary>
        internal bool Advance(float dt)
        {
            elapsed += dt;
            if (duration <= 0)
            {
                apply(1);
                return true;
            }
            double total = loops < 0 ? double.PositiveInfinity : (double)duration * loops;
            bool done = elapsed >= total;
            int loop = (int)(elapsed / duration);
            float p = (float)(elapsed / duration - loop);
            if (done)
            {
                loop = loops - 1;
                p = 1;
            }
            // A Yoyo loop of odd index plays backwards.
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                p = 1 - p;
            }
            apply(Evaluate(p));
            return done;
        }

        internal void Complete()
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }

        float Evaluate(float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                case Ease.InOutBack:
                    const float s2 = s * 1.525f;
                    t *= 2;
                    if (t < 1)
                    {
                        return 0.5f * (t * t * ((s2 + 1) * t - s2));
                    }
                    t -= 2;
                    return 0.5f * (t * t * ((s2 + 1) * t + s2) + 2);
                default:
                    return t;
            }
        }
    }
}
