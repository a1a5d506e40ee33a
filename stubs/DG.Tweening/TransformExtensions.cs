// Stand-in for DOTween's Transform shortcuts (DOMove, DOScale, DOShake*) and DOKill.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class TransformExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.position;
            return To(target, duration, p => target.position = from + (endValue - from) * p);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return To(target, duration, p => target.localScale = from + (endValue - from) * p);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            float from = target.localScale.x;
            return To(target, duration, p =>
            {
                Vector3 s = target.localScale;
                s.x = from + (endValue - from) * p;
                target.localScale = s;
            });
        }

        // Shakes in x and y around the local position it had (snapping, false in every call, is not applied).
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 from = target.localPosition;
            return Shake(target, duration, new Vector3(strength, strength, 0), vibrato, randomness, fadeOut, o => target.localPosition = from + o);
        }

        // Shakes x and y of the local scale around the scale it had.
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Vector3 from = target.localScale;
            return Shake(target, duration, new Vector3(strength, strength, 0), vibrato, randomness, fadeOut, o => target.localScale = from + o);
        }

        // Tilts about z (the 2D view axis) around the rotation it had, strength in degrees.
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Quaternion from = target.localRotation;
            Vector3 euler = target.localEulerAngles;
            return Shake(target, duration, new Vector3(0, 0, strength), vibrato, randomness, fadeOut, o =>
                target.localRotation = o.z == 0 ? from : Quaternion.Euler(euler + o));
        }

        // Stops the target's tweens where they are, without their OnComplete (complete is never true in the scripts).
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenRunner.Kill(target);
        }

        internal static Tweener To(UnityEngine.Object target, float duration, Action<float> apply)
        {
            return TweenRunner.Add(new Tweener(target, duration, apply));
        }

        /// <summary>
        /// vibrato x duration random offsets, turning about 180 degrees (+- randomness) each time,
        /// shrinking to nothing when fadeOut; the last one is zero, back on the start value.
        /// </summary>
        static Tweener Shake(Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut, Action<Vector3> setOffset)
        {
            int n = Math.Max(2, (int)Math.Round(vibrato * duration));
            Vector3[] points = new Vector3[n + 1];
            points[0] = points[n] = new Vector3(0, 0, 0);
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int k = 1; k < n; k++)
            {
                float size = fadeOut ? (float)(n - k) / (n - 1) : 1f;
                float rad = angle * (float)Math.PI / 180f;
                float c = (float)Math.Cos(rad);
                points[k] = new Vector3(c * strength.x, (float)Math.Sin(rad) * strength.y, c * strength.z) * size;
                angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
            }
            return To(target, duration, p =>
            {
                float x = p * n;
                int k = Math.Min((int)x, n - 1);
                setOffset(points[k] + (points[k + 1] - points[k]) * (x - k));
            });
        }
    }
}
