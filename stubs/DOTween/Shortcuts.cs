// Replacement for DOTween, written from this project's calls: the shortcut tweens on Transform, RectTransform, Image, CanvasGroup, SpriteRenderer and AudioSource, and the path they follow.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    internal static class Make
    {
        internal static Tweener Tweener(object target, float duration, Func<Action<float>> setup)
            => new Tweener { target = target, duration = duration, setup = setup };

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float p)
            => new Vector3(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p);

        internal static Vector2 Lerp(Vector2 a, Vector2 b, float p)
            => new Vector2(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p);

        internal static float Lerp(float a, float b, float p) => a + (b - a) * p;

        internal static Color Lerp(Color a, Color b, float p)
            => new Color(Lerp(a.r, b.r, p), Lerp(a.g, b.g, p), Lerp(a.b, b.b, p), Lerp(a.a, b.a, p));
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        // Position
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Make.Tweener(target, duration, () => { Vector3 s = target.position; return p => target.position = Make.Lerp(s, endValue, p); });

        /// <summary>
        /// snapping is ignored throughout this stub. DOTween rounds the tweened values to whole
        /// numbers when snapping is true.
        /// </summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Make.Tweener(target, duration, () =>
            {
                float s = target.position.x;
                return p => { Vector3 v = target.position; v.x = Make.Lerp(s, endValue, p); target.position = v; };
            });

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Make.Tweener(target, duration, () => { Vector3 s = target.localPosition; return p => target.localPosition = Make.Lerp(s, endValue, p); });

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) => LocalMoveAxis(target, 0, endValue, duration);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) => LocalMoveAxis(target, 1, endValue, duration);
        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false) => LocalMoveAxis(target, 2, endValue, duration);

        static Tweener LocalMoveAxis(Transform target, int axis, float endValue, float duration)
            => Make.Tweener(target, duration, () =>
            {
                float s = Axis(target.localPosition, axis);
                return p => target.localPosition = WithAxis(target.localPosition, axis, Make.Lerp(s, endValue, p));
            });

        static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        static Vector3 WithAxis(Vector3 v, int axis, float value)
        {
            if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value;
            return v;
        }

        // Rotation
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, false, endValue, duration, mode);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, true, endValue, duration, mode);

        static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
            => Make.Tweener(target, duration, () =>
            {
                Quaternion startRot = local ? target.localRotation : target.rotation;
                Action<Quaternion> set = q => { if (local) target.localRotation = q; else target.rotation = q; };
                if (mode == RotateMode.FastBeyond360)
                {
                    Vector3 s = startRot.eulerAngles;
                    return p => set(Quaternion.Euler(Make.Lerp(s, endValue, p)));
                }
                if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
                {
                    return p => set(startRot * Quaternion.Euler(endValue * p));
                }
                Quaternion e = Quaternion.Euler(endValue);
                return p => set(Quaternion.SlerpUnclamped(startRot, e, p));
            });

        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
            => Make.Tweener(target, duration, () =>
            {
                Quaternion done = Quaternion.identity;
                return p =>
                {
                    Quaternion now = Quaternion.Euler(byValue * p);
                    Quaternion step = Quaternion.Inverse(done) * now;
                    done = now;
                    target.localRotation = target.localRotation * step;
                };
            });

        // Scale
        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Make.Tweener(target, duration, () => { Vector3 s = target.localScale; return p => target.localScale = Make.Lerp(s, endValue, p); });

        public static Tweener DOScaleX(this Transform target, float endValue, float duration) => ScaleAxis(target, 0, endValue, duration);
        public static Tweener DOScaleY(this Transform target, float endValue, float duration) => ScaleAxis(target, 1, endValue, duration);

        static Tweener ScaleAxis(Transform target, int axis, float endValue, float duration)
            => Make.Tweener(target, duration, () =>
            {
                float s = Axis(target.localScale, axis);
                return p => target.localScale = WithAxis(target.localScale, axis, Make.Lerp(s, endValue, p));
            });

        // Jumps: a linear move to endValue plus numJumps arcs of height jumpPower.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => Jump(target, false, endValue, jumpPower, numJumps, duration);

        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => Jump(target, true, endValue, jumpPower, numJumps, duration);

        static Sequence Jump(Transform target, bool local, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            if (numJumps < 1) numJumps = 1;
            var s = new Sequence { target = target };
            s.AddInterval(duration);
            s.setup = () =>
            {
                Vector3 start = local ? target.localPosition : target.position;
                return p =>
                {
                    Vector3 v = Make.Lerp(start, endValue, p);
                    double f = p * numJumps;
                    f -= Math.Floor(f);
                    if (p < 1f) v.y += jumpPower * (float)Math.Sin(Math.PI * f);
                    if (local) target.localPosition = v; else target.position = v;
                };
            };
            return s;
        }

        // Path: from the current position through the waypoints, at constant speed.
        public static TweenerPath DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            var t = new TweenerPath { target = target, duration = duration };
            Vector3[] waypoints = path == null ? new Vector3[0] : (Vector3[])path.Clone();
            t.setup = () =>
            {
                var curve = new PathCurve(target.position, waypoints, pathType, resolution);
                return p =>
                {
                    Vector3 pos = curve.GetPoint(p);
                    target.position = pos;
                    if (!t.lookAt) return;
                    Vector3 dir = p + t.lookAhead <= 1f
                        ? curve.GetPoint(p + t.lookAhead) - pos
                        : curve.GetPoint(1f) - curve.GetPoint(1f - t.lookAhead);
                    if (pathMode == PathMode.TopDown2D) dir.y = 0f;
                    if (dir.x * dir.x + dir.y * dir.y + dir.z * dir.z < 1e-12f) return;
                    Vector3 up = t.up ?? Vector3.up;
                    Quaternion rot = Quaternion.LookRotation(dir, up);
                    if (t.forwardDirection.HasValue)
                        rot = rot * Quaternion.Inverse(Quaternion.LookRotation(t.forwardDirection.Value, up));
                    target.rotation = rot;
                };
            };
            return t;
        }
    }

    internal sealed class PathCurve
    {
        readonly List<Vector3> points = new List<Vector3>();
        readonly List<float> lengths = new List<float>();   // cumulative length at each point

        internal PathCurve(Vector3 start, Vector3[] waypoints, PathType type, int resolution)
        {
            var wps = new List<Vector3> { start };
            wps.AddRange(waypoints);
            if (type == PathType.CatmullRom && wps.Count > 2)
            {
                int samples = Math.Max(10, Math.Max(1, resolution) * 10);
                for (int i = 0; i < wps.Count - 1; i++)
                {
                    Vector3 p0 = wps[Math.Max(0, i - 1)], p1 = wps[i], p2 = wps[i + 1], p3 = wps[Math.Min(wps.Count - 1, i + 2)];
                    for (int k = i == 0 ? 0 : 1; k <= samples; k++)
                        Add(CatmullRom(p0, p1, p2, p3, k / (float)samples));
                }
            }
            else
            {
                foreach (Vector3 w in wps) Add(w);
            }
        }

        void Add(Vector3 p)
        {
            float len = 0f;
            if (points.Count > 0)
            {
                Vector3 d = p - points[points.Count - 1];
                len = lengths[lengths.Count - 1] + (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            }
            points.Add(p);
            lengths.Add(len);
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return (p1 * 2f + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * t2 + (p1 * 3f - p0 - p2 * 3f + p3) * t3) * 0.5f;
        }

        internal Vector3 GetPoint(float perc)
        {
            int n = points.Count;
            if (n == 1) return points[0];
            float total = lengths[n - 1];
            if (perc <= 0f || total <= 0f) return perc >= 1f ? points[n - 1] : points[0];
            if (perc >= 1f) return points[n - 1];
            float d = perc * total;
            int i = lengths.BinarySearch(d);
            if (i >= 0) return points[i];
            i = ~i;   // first index with length > d
            float seg = lengths[i] - lengths[i - 1];
            return Make.Lerp(points[i - 1], points[i], seg <= 0f ? 0f : (d - lengths[i - 1]) / seg);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Image target, Color endValue, float duration)
            => Make.Tweener(target, duration, () => { Color s = target.color; return p => target.color = Make.Lerp(s, endValue, p); });

        public static Tweener DOFade(this Image target, float endValue, float duration)
            => Make.Tweener(target, duration, () =>
            {
                float s = target.color.a;
                return p => { Color c = target.color; c.a = Make.Lerp(s, endValue, p); target.color = c; };
            });

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => Make.Tweener(target, duration, () => { float s = target.alpha; return p => target.alpha = Make.Lerp(s, endValue, p); });

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Math.Max(0f, Math.Min(1f, endValue));
            return Make.Tweener(target, duration, () => { float s = target.fillAmount; return p => target.fillAmount = Make.Lerp(s, endValue, p); });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => Make.Tweener(target, duration, () => { Vector2 s = target.anchoredPosition; return p => target.anchoredPosition = Make.Lerp(s, endValue, p); });

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
            => Make.Tweener(target, duration, () =>
            {
                float s = target.anchoredPosition.x;
                return p => { Vector2 v = target.anchoredPosition; v.x = Make.Lerp(s, endValue, p); target.anchoredPosition = v; };
            });
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => Make.Tweener(target, duration, () =>
            {
                float s = target.color.a;
                return p => { Color c = target.color; c.a = Make.Lerp(s, endValue, p); target.color = c; };
            });
    }

    public static class DOTweenModuleAudio
    {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            endValue = Math.Max(0f, Math.Min(1f, endValue));
            return Make.Tweener(target, duration, () => { float s = target.volume; return p => target.volume = Make.Lerp(s, endValue, p); });
        }
    }
}
