// Stand-in for Unity's coroutine and timing types: Coroutine, YieldInstruction, WaitForSeconds,
// WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction, WaitForSecondsRealtime, AsyncOperation and Time
// (game-clock values advanced by StandIn.Engine.Step, never the wall clock).
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal string m_method;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_frame, m_fixed;
        internal float m_until;
        internal bool m_done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    // Waits in unscaled time (Time.unscaledTime stands in for the real time since start).
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_until;
        public WaitForSecondsRealtime(float time) { m_until = Time.unscaledTime + time; }
        public override bool keepWaiting => Time.unscaledTime < m_until;
    }

    // Coroutines wait until isDone; the engine raises completed on the main thread when it sees isDone turn true.
    public class AsyncOperation : YieldInstruction
    {
        bool m_done, m_raised;
        Action<AsyncOperation> m_completed;
        public AsyncOperation() { Engine.Watched.Add(this); }
        public virtual bool isDone => m_done;
        public virtual float progress { get; protected set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed
        {
            add { if (m_raised) value(this); else m_completed += value; }
            remove => m_completed -= value;
        }
        internal void Finish() { m_done = true; progress = 1f; }
        internal void Raise() { m_raised = true; m_completed?.Invoke(this); }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static bool inFixedTimeStep { get; private set; }
        static float s_frameDelta, s_frameTime;

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = 0f;
            fixedDeltaTime = 0.02f; timeScale = 1f; frameCount = 0;
        }
        /// <summary>
        /// This step sets deltaTime to dt times timeScale with no upper limit. Unity differs here,
        /// because it caps deltaTime at Time.maximumDeltaTime.
        /// </summary>
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt; unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }
        internal static void BeginFixed()
        {
            inFixedTimeStep = true; s_frameDelta = deltaTime; s_frameTime = time;
            fixedTime += fixedDeltaTime; deltaTime = fixedDeltaTime; time = fixedTime;
        }
        internal static void EndFixed() { inFixedTimeStep = false; deltaTime = s_frameDelta; time = s_frameTime; }
    }
}
