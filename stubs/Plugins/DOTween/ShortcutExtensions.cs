// Working replacement of DOTween, written for this project from the game's calls and the documented API.
// The shortcut methods the game's scripts call on transforms, renderers and UI graphics.
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        { return V3(target, duration, () => target.position, v => target.position = v, endValue); }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration)
        { return V3(target, duration, () => target.position, v => target.position = new Vector3(v.x, target.position.y, target.position.z), new Vector3(endValue, 0f, 0f)); }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration)
        { return V3(target, duration, () => target.position, v => target.position = new Vector3(target.position.x, v.y, target.position.z), new Vector3(0f, endValue, 0f)); }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration)
        { return V3(target, duration, () => target.localPosition, v => target.localPosition = v, endValue); }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration)
        { return V3(target, duration, () => target.localPosition, v => target.localPosition = new Vector3(v.x, target.localPosition.y, target.localPosition.z), new Vector3(endValue, 0f, 0f)); }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
        { return V3(target, duration, () => target.localPosition, v => target.localPosition = new Vector3(target.localPosition.x, v.y, target.localPosition.z), new Vector3(0f, endValue, 0f)); }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        { return DOScale(target, new Vector3(endValue, endValue, endValue), duration); }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        { return V3(target, duration, () => target.localScale, v => target.localScale = v, endValue); }

        public static TweenerCore<Quaternion, Quaternion, NoOptions> DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return TweenManager.Add(new TweenerCore<Quaternion, Quaternion, NoOptions>(), target, duration, () => target.localRotation,
                q => target.localRotation = q, endValue, (a, b, f) => Quaternion.SlerpUnclamped(a, b, f), (a, b) => a * b);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration)
        { return Col(target, duration, () => target.color, c => target.color = c, endValue); }

        // Oscillates localScale around its start value and ends back on it.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            int n = Segments(duration, vibrato);
            Vector3[] pts = new Vector3[n + 1];
            for (int i = 1; i < n; i++) pts[i] = (i % 2 == 1 ? punch : -punch * Mathf.Clamp01(elasticity)) * ((n - i + 1f) / n);
            return Path(target, duration, pts, 1, false);
        }

        // Moves localPosition around its start value by random offsets and ends back on it.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        { return Path(target, duration, Shake(duration, strength, vibrato, randomness, fadeOut, false), 0, snapping); }

        // Turns localRotation around its start value by random angles and ends back on it.
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
        { return Path(target, duration, Shake(duration, strength, vibrato, randomness, fadeOut, true), 2, false); }

        // Removes every tween of the target (completing them first when complete is true); returns how many.
        public static int DOKill(this Component target, bool complete = false) { return TweenManager.Kill(target, complete); }

        internal static TweenerCore<Vector3, Vector3, VectorOptions> V3(Component target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            return TweenManager.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration, get, set, end,
                (a, b, f) => a + (b - a) * f, (a, b) => a + b);
        }

        internal static TweenerCore<Color, Color, ColorOptions> Col(Component target, float duration, Func<Color> get, Action<Color> set, Color end)
        {
            return TweenManager.Add(new TweenerCore<Color, Color, ColorOptions>(), target, duration, get, set, end,
                (a, b, f) => a + (b - a) * f, (a, b) => a + b);
        }

        internal static Vector3 Snap(Vector3 v) { return new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)); }

        /// <summary>
        /// Rounds vibrato × duration to the nearest whole count, where DOTween truncates it. With
        /// vibrato 10 and duration 0.35 this gives 4 segments here and 3 there. Both give at least
        /// 2.
        /// </summary>
        static int Segments(float duration, int vibrato) { return Mathf.Max(2, Mathf.RoundToInt(vibrato * duration)); }

        static Vector3[] Shake(float duration, float strength, int vibrato, float randomness, bool fadeOut, bool depth)
        {
            int n = Segments(duration, vibrato);
            Vector3[] pts = new Vector3[n + 1];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i < n; i++)
            {
                angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                float a = angle * Mathf.Deg2Rad, z = depth ? UnityEngine.Random.Range(-1f, 1f) : 0f;
                pts[i] = new Vector3(Mathf.Cos(a), Mathf.Sin(a), z) * (fadeOut ? strength * (n - i) / n : strength);
            }
            return pts;
        }

        // Follows the offsets pts (first and last zero) from the start value: kind 0 localPosition, 1 localScale, 2 localRotation.
        static Tweener Path(Transform target, float duration, Vector3[] pts, int kind, bool snapping)
        {
            Vector3 v0 = Vector3.zero;
            Quaternion r0 = Quaternion.identity;
            TweenerCore<Vector3, Vector3, VectorOptions> t = new TweenerCore<Vector3, Vector3, VectorOptions>();
            t.ease = Ease.Linear;
            t.capture = () => { v0 = kind == 1 ? target.localScale : target.localPosition; r0 = target.localRotation; };
            t.write = f =>
            {
                float x = Mathf.Clamp01(f) * (pts.Length - 1);
                int i = Mathf.Min((int)x, pts.Length - 2);
                Vector3 o = pts[i] + (pts[i + 1] - pts[i]) * (x - i);
                if (kind == 2) target.localRotation = r0 * Quaternion.Euler(o);
                else if (kind == 1) target.localScale = v0 + o;
                else target.localPosition = snapping ? Snap(v0 + o) : v0 + o;
            };
            return TweenManager.Register(t, target, duration);
        }
    }

    public static class ShortcutExtensions46
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
        { return ShortcutExtensions.Col(target, duration, () => target.color, c => target.color = c, endValue); }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        { return V2(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = snapping ? Snap(v) : v, endValue); }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        { return V2(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = new Vector2(snapping ? Mathf.Round(v.x) : v.x, target.anchoredPosition.y), new Vector2(endValue, 0f)); }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        { return V2(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, snapping ? Mathf.Round(v.y) : v.y), new Vector2(0f, endValue)); }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        { return ShortcutExtensions.V3(target, duration, () => target.anchoredPosition3D, v => target.anchoredPosition3D = snapping ? ShortcutExtensions.Snap(v) : v, endValue); }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        { return V2(target, duration, () => target.sizeDelta, v => target.sizeDelta = snapping ? Snap(v) : v, endValue); }

        static Vector2 Snap(Vector2 v) { return new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)); }

        static TweenerCore<Vector2, Vector2, VectorOptions> V2(Component target, float duration, Func<Vector2> get, Action<Vector2> set, Vector2 end)
        {
            return TweenManager.Add(new TweenerCore<Vector2, Vector2, VectorOptions>(), target, duration, get, set, end,
                (a, b, f) => a + (b - a) * f, (a, b) => a + b);
        }
    }
}
