// Stand-in for DOTween (DG.Tweening), written for this project: the DO* shortcuts the game calls on
// Transform, RectTransform and Graphic, and DOKill. Start values are read when a tween starts.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Add(target, duration, t =>
            {
                Vector3 s = target.localScale;
                t.SetDistance((endValue - s).magnitude);
                return p => target.localScale = Vector3.LerpUnclamped(s, endValue, p);
            });
        }

        /// <summary>
        /// snapping is accepted but ignored, here and in every other shortcut that takes it; in
        /// DOTween, true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Add(target, duration, t =>
            {
                Vector3 s = target.position;
                t.SetDistance((endValue - s).magnitude);
                return p => target.position = Vector3.LerpUnclamped(s, endValue, p);
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, endValue, () => target.position.y,
                v => { Vector3 pos = target.position; pos.y = v; target.position = pos; });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, endValue, () => target.localPosition.y,
                v => { Vector3 pos = target.localPosition; pos.y = v; target.localPosition = pos; });
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return TweenManager.Add(target, duration, t =>
            {
                Quaternion s = target.rotation;
                return p => target.rotation = Quaternion.SlerpUnclamped(s, endValue, p);
            });
        }

        // As DOTween: each offset points roughly opposite the previous one (give or take randomness
        // degrees), shrinking with fadeOut, ending back at the start rotation.
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            int n = System.Math.Max(2, (int)(vibrato * duration));
            Vector3[] offsets = new Vector3[n];
            float ang = Random.Range(0f, 360f);
            for (int i = 0; i < n - 1; i++)
            {
                if (i > 0) ang = ang - 180 + Random.Range(-randomness, randomness);
                float k = strength * (fadeOut ? (float)(n - i) / n : 1);
                float a = ang * System.MathF.PI / 180, b = Random.Range(-randomness, randomness) * System.MathF.PI / 180;
                float x = System.MathF.Cos(a) * k;
                offsets[i] = new Vector3(x * System.MathF.Cos(b), System.MathF.Sin(a) * k, -x * System.MathF.Sin(b));
            }
            return RotationPath(target, duration, offsets);
        }

        // Swings along the punch direction, back and forth with decreasing size, ending at the start rotation.
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            int n = System.Math.Max(2, (int)(vibrato * duration));
            Vector3[] offsets = new Vector3[n];
            for (int i = 0; i < n - 1; i++)
                offsets[i] = punch * ((float)(n - i) / n * (i % 2 == 1 ? -elasticity : 1));
            return RotationPath(target, duration, offsets);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Add(target, duration, t =>
            {
                Vector2 s = target.anchoredPosition;
                t.SetDistance((endValue - s).magnitude);
                return p => target.anchoredPosition = Vector2.LerpUnclamped(s, endValue, p);
            });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, endValue, () => target.anchoredPosition.x,
                v => { Vector2 pos = target.anchoredPosition; pos.x = v; target.anchoredPosition = pos; });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, endValue, () => target.anchoredPosition.y,
                v => { Vector2 pos = target.anchoredPosition; pos.y = v; target.anchoredPosition = pos; });
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Add(target, duration, t =>
            {
                Vector2 s = target.sizeDelta;
                t.SetDistance((endValue - s).magnitude);
                return p => target.sizeDelta = Vector2.LerpUnclamped(s, endValue, p);
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return TweenManager.Add(target, duration, t =>
            {
                Color s = target.color;
                return p => target.color = Color.LerpUnclamped(s, endValue, p);
            });
        }

        // Alpha only: the colour channels stay as they are each frame.
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return TweenManager.Add(target, duration, t =>
            {
                float s = target.color.a;
                return p => { Color c = target.color; c.a = s + (endValue - s) * p; target.color = c; };
            });
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.Kill(target, complete);
        }

        static Tweener Axis(Component target, float duration, float endValue, System.Func<float> get, System.Action<float> set)
        {
            return TweenManager.Add(target, duration, t =>
            {
                float s = get();
                t.SetDistance(System.Math.Abs(endValue - s));
                return p => set(s + (endValue - s) * p);
            });
        }

        static Tweener RotationPath(Transform target, float duration, Vector3[] offsets)
        {
            return TweenManager.Add(target, duration, t =>
            {
                Vector3 s = target.rotation.eulerAngles;
                return p =>
                {
                    float seg = System.Math.Clamp(p, 0, 1) * offsets.Length;
                    int i = System.Math.Min((int)seg, offsets.Length - 1);
                    Vector3 from = i == 0 ? Vector3.zero : offsets[i - 1];
                    target.rotation = Quaternion.Euler(s + Vector3.LerpUnclamped(from, offsets[i], seg - i));
                };
            });
        }
    }
}
