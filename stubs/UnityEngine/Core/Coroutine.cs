// Stand-in for UnityEngine coroutines (engine): Coroutine, YieldInstruction, WaitForSeconds. A coroutine keeps a
// stack of enumerators (a yielded IEnumerator runs nested); EngineHost resumes waiting ones after Update.
// Yielding null or anything else waits one frame; a Coroutine or AsyncOperation waits until it is done.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class YieldInstruction { }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Root;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _wait;
        private double _resumeAt;
        private int _resumeFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Root = routine;
            _stack.Push(routine);
        }

        internal void Stop() => Done = true;

        // Whether the current wait is over at this point of the frame.
        internal bool Ready()
        {
            if (Done) return false;
            switch (_wait)
            {
                case WaitForSeconds _: return Time._time >= _resumeAt - 1e-9;
                case Coroutine c: return c.Done;
                case AsyncOperation op: return op.isDone;
                default: return Time.frameCount >= _resumeFrame;
            }
        }

        internal void Step()
        {
            while (!Done)
            {
                if (!MonoBehaviour.IsAlive(Owner) || !Owner.gameObject.activeInHierarchy) { Done = true; return; }
                IEnumerator top = _stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Done = true; return; }
                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count == 0) Done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { _stack.Push(nested); continue; }
                _wait = y;
                _resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) _resumeAt = Time._time + w.Seconds;
                return;
            }
        }
    }
}
