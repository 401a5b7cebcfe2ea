// Replacement for DOTween, written from this project's calls: DOTween, DOVirtual and the settings and control extensions on tweens.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var t = new Tweener { duration = duration };
            t.setup = () =>
            {
                float start = getter();
                return p => setter(start + (endValue - start) * p);
            };
            return t;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            return TweenManager.Kill(t => ReferenceEquals(t.target, targetOrId) || (t.id != null && t.id.Equals(targetOrId)), complete);
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = new Sequence { ignoreTimeScale = ignoreTimeScale };
            s.AddInterval(delay);
            s.AddCallback(callback);
            return s;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.started) t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t == null) return t;
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            t.loopType = loopType;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }

        public static Sequence AppendInterval(this Sequence s, float interval) { s?.AddInterval(interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s?.AddCallback(callback); return s; }

        public static TweenerPath SetLookAt(this TweenerPath t, float lookAhead, Vector3? forwardDirection = null, Vector3? up = null)
        {
            if (t == null) return t;
            t.lookAt = true;
            t.lookAhead = Math.Max(0.0001f, lookAhead);
            t.forwardDirection = forwardDirection;
            t.up = up;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { t?.DoKill(complete); }
    }
}
