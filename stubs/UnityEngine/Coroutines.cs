// Stand-in for the Unity engine: coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // A running coroutine: a stack of iterators (nested IEnumerator yields) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        enum Wait { Frame, Seconds, EndOfFrame, Operation, Child }

        internal MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly List<Coroutine> waiters = new List<Coroutine>();
        Wait wait;
        int frame;
        double until;
        AsyncOperation operation;
        bool finished;

        Coroutine() { }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            running.Add(c);
            c.Step();
            return c;
        }

        internal void Stop() { finished = true; running.Remove(this); }
        internal static void StopAll(Component owner)
        {
            foreach (var c in running.Where(c => c.owner == owner).ToList()) c.Stop();
        }

        void Step()
        {
            while (!finished)
            {
                if (!Object.Alive(owner) || !owner.gameObject.activeInHierarchy) { Stop(); return; }
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(); return; }
                if (finished) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Finish(); return; }
                    continue;
                }
                object y = top.Current;
                frame = Time.frameCount + 1;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                if (y is Coroutine child)
                {
                    if (child.finished) continue;
                    wait = Wait.Child;
                    child.waiters.Add(this);
                }
                else if (y is WaitForSeconds w) { wait = Wait.Seconds; until = Time.timeD + w.seconds; }
                else if (y is WaitForEndOfFrame)
                {
                    wait = Wait.EndOfFrame;
                    if (Host.inFrame && !Host.inEndOfFrame) frame = Time.frameCount;
                }
                else if (y is AsyncOperation op) { wait = Wait.Operation; operation = op; }
                else wait = Wait.Frame;
                return;
            }
        }

        void Finish()
        {
            Stop();
            foreach (var w in waiters.ToList())
                if (!w.finished) w.Step();
        }

        bool Ready()
        {
            if (finished || frame > Time.frameCount) return false;
            switch (wait)
            {
                case Wait.Frame: return true;
                case Wait.Seconds: return Time.timeD >= until;
                case Wait.Operation: return operation.isDone;
                default: return false;
            }
        }

        internal static void ResumeFrame()
        {
            foreach (var c in running.ToList())
                if (c.Ready()) c.Step();
        }

        internal static void ResumeEndOfFrame()
        {
            foreach (var c in running.ToList())
                if (!c.finished && c.wait == Wait.EndOfFrame && c.frame <= Time.frameCount) c.Step();
        }
    }
}
