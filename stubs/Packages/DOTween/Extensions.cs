// Stand-in for the DOTween package: the settings and shortcut extension methods that src calls
// (SetEase, SetLoops, OnComplete, SetId; DOScale, DOMoveY, DOLocalMoveX/Y, DOLocalRotate,
// DORotate, DOAnchorPos, DOFillAmount, DOColor, DOText, DOKill).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // The overshoot only shapes Back/Elastic curves, none of which are used.
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return f => target.localScale = Lerp(from, endValue, f);
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.position.y;
                return f =>
                {
                    Vector3 p = target.position;
                    target.position = new Vector3(p.x, from + (endValue - from) * f, p.z);
                };
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.x;
                return f =>
                {
                    Vector3 p = target.localPosition;
                    target.localPosition = new Vector3(from + (endValue - from) * f, p.y, p.z);
                };
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.y;
                return f =>
                {
                    Vector3 p = target.localPosition;
                    target.localPosition = new Vector3(p.x, from + (endValue - from) * f, p.z);
                };
            });
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localEulerAngles;
                Vector3 to = RotateEnd(from, endValue, mode);
                return f => target.localEulerAngles = Lerp(from, to, f);
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.eulerAngles;
                Vector3 to = RotateEnd(from, endValue, mode);
                return f => target.eulerAngles = Lerp(from, to, f);
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector2 from = target.anchoredPosition;
                return f => target.anchoredPosition = new Vector2(from.x + (endValue.x - from.x) * f, from.y + (endValue.y - from.y) * f);
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.fillAmount;
                return f => target.fillAmount = from + (endValue - from) * f;
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color a = target.color;
                return f => target.color = new Color(a.r + (endValue.r - a.r) * f, a.g + (endValue.g - a.g) * f,
                    a.b + (endValue.b - a.b) * f, a.a + (endValue.a - a.a) * f);
            });
        }

        /// <summary>
        /// Types the new text in, character by character.
        /// </summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true)
        {
            // richTextEnabled is ignored, so a cut can fall inside a rich-text tag, and the old
            // text is gone from the first step, where DOTween overwrites it character by
            // character.
            return new Tweener(target, duration, () => f =>
                target.text = endValue.Substring(0, (int)Math.Round(endValue.Length * f)));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float f)
        {
            return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
        }

        // Fast takes the shortest way on each axis; FastBeyond360 turns the whole difference.
        static Vector3 RotateEnd(Vector3 from, Vector3 endValue, RotateMode mode)
        {
            if (mode == RotateMode.FastBeyond360)
                return endValue;
            return new Vector3(from.x + Shortest(endValue.x - from.x), from.y + Shortest(endValue.y - from.y),
                from.z + Shortest(endValue.z - from.z));
        }

        static float Shortest(float delta)
        {
            delta %= 360;
            if (delta > 180)
                delta -= 360;
            else if (delta < -180)
                delta += 360;
            return delta;
        }
    }
}
