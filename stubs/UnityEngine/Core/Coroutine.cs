// Stand-in for UnityEngine's coroutine types: YieldInstruction, WaitForSeconds (scaled time), WaitForEndOfFrame,
// Coroutine (a running IEnumerator stack with nested enumerators) and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal bool mDone;
        public bool isDone => mDone;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour mOwner;
        readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        object mWait;
        double mResumeAt;
        int mStepFrame;
        internal bool mDone;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            mOwner = owner;
            mStack.Push(routine);
        }

        internal bool HostReady(bool endOfFrame)
        {
            if (mDone) return false;
            if (mWait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || mStepFrame >= Time.sFrame) return false;
            switch (mWait)
            {
                case WaitForSeconds _: return Time.sTime >= mResumeAt - 1e-6;
                case WWW w: w.HostWait(); return true;
                case Coroutine c: return c.mDone;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        internal void HostStep()
        {
            mStepFrame = Time.sFrame;
            while (!mDone)
            {
                IEnumerator top = mStack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    HostLoop.LogException(e);
                    mDone = true;
                    return;
                }
                if (!more)
                {
                    mStack.Pop();
                    if (mStack.Count == 0) mDone = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    mStack.Push(nested);
                    continue;
                }
                mWait = y;
                if (y is WaitForSeconds w) mResumeAt = Time.sTime + w.mSeconds;
                return;
            }
        }
    }
}
