// Stand-in for DOTween's SpriteRenderer and UI (Image, Text) shortcuts: DOFade, DOColor, DOFillAmount.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class RendererExtensions
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, target.color.a, endValue, duration, () => target.color, c => target.color = c);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return ToColor(target, target.color, endValue, duration, c => target.color = c);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, target.color.a, endValue, duration, () => target.color, c => target.color = c);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return ToColor(target, target.color, endValue, duration, c => target.color = c);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            // endValue is not clamped here, unlike DOTween's DOFillAmount, which limits it to
            // 0..1, so a value outside that range overshoots.
            float from = target.fillAmount;
            return TransformExtensions.To(target, duration, p => target.fillAmount = from + (endValue - from) * p);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Fade(target, target.color.a, endValue, duration, () => target.color, c => target.color = c);
        }

        // Only the alpha moves; r, g, b stay as they are at each step.
        static Tweener Fade(Component target, float from, float to, float duration, Func<Color> get, Action<Color> set)
        {
            return TransformExtensions.To(target, duration, p =>
            {
                Color c = get();
                c.a = from + (to - from) * p;
                set(c);
            });
        }

        static Tweener ToColor(Component target, Color from, Color to, float duration, Action<Color> set)
        {
            return TransformExtensions.To(target, duration, p => set(new Color(
                from.r + (to.r - from.r) * p,
                from.g + (to.g - from.g) * p,
                from.b + (to.b - from.b) * p,
                from.a + (to.a - from.a) * p)));
        }
    }
}
