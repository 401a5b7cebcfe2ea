// Stand-in for the Unity engine, written from this project's calls: coroutines and their yield instructions
// (null, WaitForSeconds, WaitForEndOfFrame, Coroutine, AsyncOperation, WWW, nested IEnumerator).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, running, atEndOfFrame;
        internal object wait;
        internal int yieldFrame, endOfFrameFrame;
        internal double resumeTime;
        internal Coroutine() { }
    }

    // Something a coroutine can wait on until it is done (AsyncOperation, WWW).
    internal interface IAsyncWait { bool asyncDone { get; } }

    internal static class Coroutines
    {
        static readonly List<Coroutine> active = new List<Coroutine>();

        internal static void Clear() { foreach (Coroutine c in active) c.done = true; active.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            active.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return;
            foreach (Coroutine c in active.ToArray()) if (c.owner == (object)owner && c.routine == routine) Finish(c);
        }

        internal static void Stop(Coroutine c) { if (c != null) Finish(c); }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in active.ToArray()) if (c.owner == (object)owner) Finish(c);
        }

        static void Finish(Coroutine c) { c.done = true; active.Remove(c); }

        static void Advance(Coroutine c)
        {
            c.running = true;
            try
            {
                while (!c.done)
                {
                    IEnumerator top = c.stack.Peek();
                    bool moved;
                    try { moved = top.MoveNext(); }
                    catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                    if (c.done) return;
                    if (!moved)
                    {
                        c.stack.Pop();
                        if (c.stack.Count == 0) { Finish(c); return; }
                        continue;
                    }
                    object y = top.Current;
                    if (y is IEnumerator sub) { c.stack.Push(sub); continue; }
                    c.wait = y;
                    c.yieldFrame = Engine.frameCount;
                    c.atEndOfFrame = y is WaitForEndOfFrame;
                    if (c.atEndOfFrame) c.endOfFrameFrame = Engine.inFrame ? Engine.frameCount : Engine.frameCount + 1;
                    if (y is WaitForSeconds w) c.resumeTime = Engine.time + w.seconds;
                    return;
                }
            }
            finally { c.running = false; }
        }

        static bool Ready(Coroutine c)
        {
            if (Engine.frameCount <= c.yieldFrame) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return Engine.time >= c.resumeTime - 1e-5;
                case Coroutine other: return other.done;
                case IAsyncWait op: return op.asyncDone;
                default: return true;
            }
        }

        // After Update: resume every coroutine whose wait is over.
        internal static void Tick()
        {
            foreach (Coroutine c in active.ToArray())
                if (!c.done && !c.running && !c.atEndOfFrame && Ready(c)) Advance(c);
        }

        internal static void EndOfFrame()
        {
            foreach (Coroutine c in active.ToArray())
                if (!c.done && !c.running && c.atEndOfFrame && c.endOfFrameFrame <= Engine.frameCount) Advance(c);
        }
    }
}
