// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction and its waits, CustomYieldInstruction, AsyncOperation.
// The host loop (EngineHost) resumes a routine according to what it yielded.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal EngineHost.Routine routine;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        bool done;
        public bool isDone => done;
        public float progress => done ? 1f : 0f;
        internal void HostComplete() => done = true;
        // Done at the start of the next frame.
        internal void HostCompleteNextFrame() => EngineHost.CompleteNextFrame(this);
        internal static AsyncOperation HostDone() { var a = new AsyncOperation(); a.done = true; return a; }
    }
}
