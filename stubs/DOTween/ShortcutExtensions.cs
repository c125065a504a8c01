// Stand-in for DOTween's shortcut extensions (Transform, RectTransform, UI, SpriteRenderer): plain, only what the game calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static float Snap(float v, bool snapping)
        {
            return snapping ? (float)Math.Round(v) : v;
        }

        private static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float e)
        {
            return new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e);
        }

        private static Vector3 Add(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        private static Tweener F(object target, Func<float> get, Action<float> set, float end, float duration, bool snapping = false)
        {
            return Tweener.Make<float>(target, get, v => set(Snap(v, snapping)), end, duration,
                (a, b, e) => a + (b - a) * e, (a, b, rel) => rel ? a + b : b);
        }

        private static Tweener V3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping = false)
        {
            return Tweener.Make<Vector3>(target, get, v => set(new Vector3(Snap(v.x, snapping), Snap(v.y, snapping), Snap(v.z, snapping))), end, duration,
                Lerp, (a, b, rel) => rel ? Add(a, b) : b);
        }

        private static Tweener V2(object target, Func<Vector2> get, Action<Vector2> set, Vector2 end, float duration)
        {
            return Tweener.Make<Vector2>(target, get, set, end, duration,
                (a, b, e) => new Vector2(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e),
                (a, b, rel) => rel ? new Vector2(a.x + b.x, a.y + b.y) : b);
        }

        private static Tweener Fade(object target, Func<Color> get, Action<Color> set, float end, float duration)
        {
            return F(target, () => get().a, v => { Color c = get(); c.a = v; set(c); }, end, duration);
        }

        private static Tweener Col(object target, Func<Color> get, Action<Color> set, Color end, float duration)
        {
            return Tweener.Make<Color>(target, get, set, end, duration,
                (a, b, e) => new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e),
                (a, b, rel) => rel ? new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a) : b);
        }

        // Rotations tween euler angles; absolute ends take the shortest way (RotateMode.Fast), relative ends are added.
        private static Tweener Rot(Transform target, Func<Quaternion> get, Action<Quaternion> set, Vector3 end, float duration)
        {
            return Tweener.Make<Vector3>(target, () => get().eulerAngles, v => set(Quaternion.Euler(v)), end, duration, Lerp,
                (a, b, rel) => rel ? Add(a, b) : Add(a, new Vector3(DeltaAngle(a.x, b.x), DeltaAngle(a.y, b.y), DeltaAngle(a.z, b.z))));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return F(target, () => target.localPosition.x, v => { Vector3 p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return F(target, () => target.localPosition.y, v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return F(target, () => target.localScale.x, v => { Vector3 s = target.localScale; s.x = v; target.localScale = s; }, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return F(target, () => target.localScale.y, v => { Vector3 s = target.localScale; s.y = v; target.localScale = s; }, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rot(target, () => target.rotation, q => target.rotation = q, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rot(target, () => target.localRotation, q => target.localRotation = q, endValue, duration);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return Rot(target, () => target.rotation, q => target.rotation = q, endValue.eulerAngles, duration);
        }

        // One Sequence holding a world-position tween: straight line to the end plus numJumps arcs of jumpPower height.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            if (numJumps < 1)
            {
                numJumps = 1;
            }
            Tweener t = Tweener.Make<Vector3>(target, () => target.position,
                v => target.position = v, endValue, duration,
                (a, b, e) =>
                {
                    float k = e * numJumps * 2f;
                    int seg = Math.Min((int)k, numJumps * 2 - 1);
                    float h = e >= 1f ? 0f : Tweener.EaseValue(Ease.OutQuad, seg % 2 == 0 ? k - seg : 1f - (k - seg));
                    Vector3 p = Lerp(a, b, e);
                    return new Vector3(p.x, p.y + jumpPower * h, p.z);
                },
                (a, b, rel) => rel ? Add(a, b) : b);
            t._ease = Ease.Linear;
            Sequence s = DOTween.Sequence().Append(t);
            s._target = target;
            return s;
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return V2(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return F(target, () => target.anchoredPosition.x, v => { Vector2 p = target.anchoredPosition; p.x = v; target.anchoredPosition = p; }, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return F(target, () => target.anchoredPosition.y, v => { Vector2 p = target.anchoredPosition; p.y = v; target.anchoredPosition = p; }, endValue, duration);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return V2(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return F(target, () => target.alpha, v => target.alpha = v, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Col(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
