// Replacement for DOTween, written from this project's calls: the tween types, enums, eases and the tween manager driven by the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core { internal static class CoreNamespace { } }
namespace DG.Tweening.Plugins { internal static class PluginsNamespace { } }
namespace DG.Tweening.Plugins.Options { internal static class OptionsNamespace { } }

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Has none of DOTween's Flash, InFlash, OutFlash and InOutFlash eases.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    /// <summary>
    /// Lacks DOTween's Incremental loop type; only Restart and Yoyo exist here.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D }

    public abstract class Tween
    {
        internal object target;
        internal object id;
        internal float duration;
        internal float delay;
        internal int loops = 1;                 // -1 = endless
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool ignoreTimeScale;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete;

        internal bool active = true;
        internal bool started;
        bool killing;
        float delayElapsed, elapsed;
        int completedLoops;

        // Called when the tween starts: reads the start value and returns the writer of an eased 0..1 position.
        internal Func<Action<float>> setup;
        Action<float> apply;

        internal Tween() { TweenManager.Add(this); }

        // A failing callback is logged and the tween goes on, as DOTween's safe mode does.
        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

        void Startup()
        {
            started = true;
            apply = setup?.Invoke();
        }

        // Writes the state at raw position rawT (0..1) of loop loopIndex.
        internal virtual void Render(int loopIndex, float rawT)
        {
            if (apply == null) return;
            float t = rawT;
            if (loopType == LoopType.Yoyo && (loopIndex & 1) == 1) t = 1f - t;
            apply(Eases.Evaluate(ease, t));
        }

        internal void Update(float dt)
        {
            if (!active) return;
            if (TargetDestroyed) { active = false; return; }
            if (!started)
            {
                if (delay > 0f)
                {
                    delayElapsed += dt;
                    if (delayElapsed < delay) return;
                    dt = delayElapsed - delay;
                }
                Startup();
                Fire(onStart);
                if (!active) return;
            }

            elapsed += dt;
            int steps = 0;
            bool done = false;
            if (duration <= 0f)
            {
                steps = 1;
                completedLoops = loops < 0 ? completedLoops + 1 : loops;
                done = loops >= 0;
                elapsed = 0f;
            }
            else
            {
                while (elapsed >= duration)
                {
                    completedLoops++;
                    steps++;
                    if (loops >= 0 && completedLoops >= loops) { done = true; break; }
                    elapsed -= duration;
                }
            }

            if (done || duration <= 0f) Render(completedLoops - 1, 1f);
            else Render(completedLoops, elapsed / duration);
            if (!active) return;

            Fire(onUpdate);
            for (int i = 0; i < steps && active; i++) Fire(onStepComplete);
            if (!active || !done) return;
            active = false;
            Fire(onComplete);
        }

        internal void DoKill(bool complete)
        {
            if (!active || killing) return;
            if (!complete || loops < 0) { active = false; return; }
            killing = true;
            if (!TargetDestroyed)
            {
                if (!started) Startup();
                Render(loops - 1, 1f);
            }
            killing = false;
            if (!active) return;
            active = false;
            Fire(onComplete);
        }
    }

    public class Tweener : Tween
    {
        internal Tweener() { }
    }

    public class TweenerPath : Tweener
    {
        internal bool lookAt;
        internal float lookAhead;
        internal Vector3? forwardDirection, up;
        internal TweenerPath() { }
    }

    /// <summary>
    /// Holds only intervals and timed callbacks. Unlike DOTween's Sequence, it cannot contain other
    /// tweens, so its duration is just the sum of its intervals.
    /// </summary>
    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
        int callbackLoop, callbackIndex;

        internal Sequence() { ease = Ease.Linear; }

        internal void AddInterval(float interval) { duration += Math.Max(0f, interval); }
        internal void AddCallback(TweenCallback callback) { callbacks.Add(new KeyValuePair<float, TweenCallback>(duration, callback)); }

        internal override void Render(int loopIndex, float rawT)
        {
            base.Render(loopIndex, rawT);
            if (callbacks.Count == 0) return;
            while (callbackLoop < loopIndex)
            {
                if (!FireUpTo(float.MaxValue)) return;
                callbackLoop++;
                callbackIndex = 0;
            }
            FireUpTo(rawT >= 1f ? float.MaxValue : rawT * duration);
        }

        bool FireUpTo(float time)
        {
            while (callbackIndex < callbacks.Count && callbacks[callbackIndex].Key <= time)
            {
                TweenCallback cb = callbacks[callbackIndex++].Value;
                Fire(cb);
                if (!active) return false;
            }
            return true;
        }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.onUpdate += Update;
            Engine.onReset += Clear;
        }

        internal static void Add(Tween t) { tweens.Add(t); }

        internal static List<Tween> Snapshot() => new List<Tween>(tweens);

        static void Update()
        {
            float scaled = Time.deltaTime, unscaled = Time.unscaledDeltaTime;
            foreach (Tween t in Snapshot())
            {
                if (!t.active) continue;
                try { t.Update(t.ignoreTimeScale ? unscaled : scaled); }
                catch (Exception e) { t.active = false; Debug.LogException(e); }
            }
            tweens.RemoveAll(t => !t.active);
        }

        static void Clear()
        {
            foreach (Tween t in tweens) t.active = false;
            tweens.Clear();
        }

        internal static int Kill(Func<Tween, bool> match, bool complete)
        {
            int n = 0;
            foreach (Tween t in Snapshot())
            {
                if (!t.active || !match(t)) continue;
                t.DoKill(complete);
                n++;
            }
            return n;
        }
    }

    internal static class Eases
    {
        /// <summary>
        /// The Back overshoot is fixed at DOTween's default value. DOTween lets a SetEase overload
        /// pass another overshoot per tween, and this stub has no field for that.
        /// </summary>
        const float Back = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            double x = t;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return (float)(1 - Math.Cos(x * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
                case Ease.InOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * x) - 1));
                case Ease.InQuad: return (float)(x * x);
                case Ease.Unset:
                case Ease.OutQuad: return (float)(-x * (x - 2));
                case Ease.InOutQuad: return (float)(x < 0.5 ? 2 * x * x : -1 + (4 - 2 * x) * x);
                case Ease.InCubic: return (float)(x * x * x);
                case Ease.OutCubic: return (float)(Math.Pow(x - 1, 3) + 1);
                case Ease.InOutCubic: return (float)(x < 0.5 ? 4 * x * x * x : 1 + 4 * Math.Pow(x - 1, 3));
                case Ease.InQuart: return (float)Math.Pow(x, 4);
                case Ease.OutQuart: return (float)(1 - Math.Pow(x - 1, 4));
                case Ease.InOutQuart: return (float)(x < 0.5 ? 8 * Math.Pow(x, 4) : 1 - 8 * Math.Pow(x - 1, 4));
                case Ease.InQuint: return (float)Math.Pow(x, 5);
                case Ease.OutQuint: return (float)(Math.Pow(x - 1, 5) + 1);
                case Ease.InOutQuint: return (float)(x < 0.5 ? 16 * Math.Pow(x, 5) : 1 + 16 * Math.Pow(x - 1, 5));
                case Ease.InExpo: return (float)Math.Pow(2, 10 * (x - 1));
                case Ease.OutExpo: return (float)(1 - Math.Pow(2, -10 * x));
                case Ease.InOutExpo: return (float)(x < 0.5 ? 0.5 * Math.Pow(2, 20 * x - 10) : 1 - 0.5 * Math.Pow(2, -20 * x + 10));
                case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - x * x));
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (x - 1) * (x - 1));
                case Ease.InOutCirc: return (float)(x < 0.5 ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * x + 2, 2)) + 1) / 2);
                case Ease.InBack: return (float)(x * x * ((Back + 1) * x - Back));
                case Ease.OutBack: { double u = x - 1; return (float)(u * u * ((Back + 1) * u + Back) + 1); }
                case Ease.InOutBack:
                    {
                        double s = Back * 1.525;
                        return (float)(x < 0.5
                            ? (Math.Pow(2 * x, 2) * ((s + 1) * 2 * x - s)) / 2
                            : (Math.Pow(2 * x - 2, 2) * ((s + 1) * (2 * x - 2) + s) + 2) / 2);
                    }
                case Ease.InElastic: return 1f - OutElastic(1 - x);
                case Ease.OutElastic: return OutElastic(x);
                case Ease.InOutElastic: return x < 0.5 ? (1f - OutElastic(1 - 2 * x)) / 2 : (1f + OutElastic(2 * x - 1)) / 2;
                case Ease.InBounce: return 1f - OutBounce(1 - x);
                case Ease.OutBounce: return OutBounce(x);
                case Ease.InOutBounce: return x < 0.5 ? (1f - OutBounce(1 - 2 * x)) / 2 : (1f + OutBounce(2 * x - 1)) / 2;
                default: return t;
            }
        }

        /// <summary>
        /// Amplitude and period are fixed here. DOTween's SetEase overload can set both per tween.
        /// </summary>
        static float OutElastic(double x)
        {
            const double p = 0.3, s = p / 4;
            return (float)(Math.Pow(2, -10 * x) * Math.Sin((x - s) * (2 * Math.PI) / p) + 1);
        }

        static float OutBounce(double x)
        {
            const double n = 7.5625, d = 2.75;
            if (x < 1 / d) return (float)(n * x * x);
            if (x < 2 / d) { x -= 1.5 / d; return (float)(n * x * x + 0.75); }
            if (x < 2.5 / d) { x -= 2.25 / d; return (float)(n * x * x + 0.9375); }
            x -= 2.625 / d;
            return (float)(n * x * x + 0.984375);
        }
    }
}
