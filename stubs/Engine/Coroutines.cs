// The plain stand-in of the Unity engine (part 5: coroutines and yield instructions).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal float m_Progress;

        public bool isDone { get { return m_IsDone; } }
        public float progress { get { return m_Progress; } }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { NextFrame, Seconds, EndOfFrame, Routine, Operation }

        internal readonly MonoBehaviour m_Owner;
        internal bool m_Done;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        Wait m_Wait;
        float m_Until;
        Coroutine m_WaitRoutine;
        AsyncOperation m_WaitOperation;
        int m_YieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal bool WaitsForEndOfFrame { get { return !m_Done && m_Wait == Wait.EndOfFrame; } }

        // Whether the coroutine resumes in this frame's coroutine pass.
        internal bool Ready()
        {
            if (m_Done) return false;
            switch (m_Wait)
            {
                case Wait.NextFrame: return Time.frameCount > m_YieldFrame;
                case Wait.Seconds: return Time.frameCount > m_YieldFrame && Time.time >= m_Until;
                case Wait.Routine: return m_WaitRoutine.m_Done;
                case Wait.Operation: return Time.frameCount > m_YieldFrame && m_WaitOperation.isDone;
                default: return false;
            }
        }

        // Runs the routine up to its next yield (nested routines run inside it).
        internal void Advance()
        {
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (m_Done) return;
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                m_YieldFrame = Time.frameCount;
                switch (current)
                {
                    case WaitForSeconds w:
                        m_Wait = Wait.Seconds;
                        m_Until = Time.time + w.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        m_Wait = Wait.EndOfFrame;
                        return;
                    case Coroutine c:
                        if (c.m_Done) continue;
                        m_Wait = Wait.Routine;
                        m_WaitRoutine = c;
                        return;
                    case AsyncOperation op:
                        m_Wait = Wait.Operation;
                        m_WaitOperation = op;
                        return;
                    case IEnumerator nested:
                        m_Stack.Push(nested);
                        continue;
                    default:
                        m_Wait = Wait.NextFrame;
                        return;
                }
            }
        }

        internal void Stop()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
        }
    }
}
