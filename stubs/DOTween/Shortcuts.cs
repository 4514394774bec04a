// Stand-in for DOTween's DOTween.To/ToAlpha and the Transform and UI shortcut extensions.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>
        /// Every tween made here goes from its start value to endValue with no easing, because each
        /// lerp is given the raw point p. DOTween instead eases by default with OutQuad, so values
        /// part way through a tween differ from real DOTween.
        /// </summary>
        internal static Tweener Make<T>(UnityEngine.Object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            return new Tweener(target, duration, () =>
            {
                T start = getter();
                return p => setter(lerp(start, endValue, p));
            });
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Make(null, getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p);

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
            => Make(null, getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p);

        /// <summary>Tweens only the alpha of a colour to endValue.</summary>
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
            => Make(null, () => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration, (a, b, p) => a + (b - a) * p);
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float p) => a + (b - a) * p;
        static Vector3 Lerp(Vector3 a, Vector3 b, float p) => a + (b - a) * p;

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
            => DOTween.Make(t, () => t.position, v => t.position = v, endValue, duration, Lerp);

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
            => DOTween.Make(t, () => t.position.x, x => { Vector3 v = t.position; v.x = x; t.position = v; }, endValue, duration, Lerp);

        public static Tweener DOMoveZ(this Transform t, float endValue, float duration)
            => DOTween.Make(t, () => t.position.z, z => { Vector3 v = t.position; v.z = z; t.position = v; }, endValue, duration, Lerp);

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
            => DOTween.Make(t, () => t.localPosition.x, x => { Vector3 v = t.localPosition; v.x = x; t.localPosition = v; }, endValue, duration, Lerp);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
            => DOTween.Make(t, () => t.localPosition.y, y => { Vector3 v = t.localPosition; v.y = y; t.localPosition = v; }, endValue, duration, Lerp);

        /// <summary>Turns to the euler angles endValue the shortest way.</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => DOTween.Make(t, () => t.rotation, q => t.rotation = q, Quaternion.Euler(endValue), duration, Quaternion.Slerp);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => DOTween.Make(t, () => t.localScale, v => t.localScale = v, endValue, duration, Lerp);

        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
            => DOTween.Make(g, () => g.color, c => g.color = c, endValue, duration, Color.Lerp);
    }
}
