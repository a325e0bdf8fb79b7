// Stand-in for UnityEngine (core): plain replacement so the game's scripts run without Unity.
// Coroutines and what they may yield: null (next frame), WaitForSeconds (scaled time),
// WaitForSecondsRealtime, WaitForEndOfFrame, WaitWhile, AsyncOperation, AsyncOperationHandle, a
// Coroutine, or a nested IEnumerator (run as a sub-coroutine: its first step at once, the parent
// waits for its end and goes on in the same frame).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // An operation a coroutine can wait on (AsyncOperation, AsyncOperationHandle).
    internal interface IStandInWait
    {
        bool IsFinished { get; }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private readonly List<Coroutine> waiters = new List<Coroutine>();
        internal bool done;

        // Changes at each new wait, so one pass over a snapshot resumes a coroutine at most once.
        internal int stamp;
        private object wait;
        private int waitFrame;
        private double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // Whether the current wait is over: in the coroutine step (d), or at the end of frame (e).
        internal bool Ready(bool endOfFrame, double epsilon)
        {
            if (wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || wait is Coroutine || Engine.frameCount <= waitFrame)
            {
                return false;
            }
            switch (wait)
            {
                case WaitForSeconds seconds:
                    return Engine.time >= resumeAt - epsilon;
                case WaitForSecondsRealtime realtime:
                    return Engine.unscaledTime >= resumeAt - epsilon;
                case WaitWhile condition:
                    return !Holds(condition);
                case IStandInWait operation:
                    return operation.IsFinished;
                default:
                    return true;
            }
        }

        private bool Holds(WaitWhile condition)
        {
            try
            {
                return condition.predicate();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
                Stop();
                return true;
            }
        }

        // Runs steps until the coroutine waits on something not yet over, or ends.
        internal void Resume()
        {
            while (!done)
            {
                GameObject go = owner.owner;
                if (owner.destroyed || go is null || go.destroyed || !go.activeInHierarchy)
                {
                    Stop();
                    return;
                }
                object current;
                try
                {
                    if (!routine.MoveNext())
                    {
                        Finish();
                        return;
                    }
                    current = routine.Current;
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                    Finish();
                    return;
                }
                stamp++;
                wait = current;
                waitFrame = Engine.CurrentFrame;
                switch (current)
                {
                    case IEnumerator nested:
                        Coroutine child = Engine.StartNested(owner, nested);
                        if (child.done)
                        {
                            continue;
                        }
                        wait = child;
                        child.waiters.Add(this);
                        return;
                    case Coroutine other:
                        if (other.done)
                        {
                            continue;
                        }
                        other.waiters.Add(this);
                        return;
                    case WaitForSeconds seconds:
                        resumeAt = Engine.time + seconds.seconds;
                        return;
                    case WaitForSecondsRealtime realtime:
                        resumeAt = Engine.unscaledTime + realtime.seconds;
                        return;
                    case WaitWhile condition:
                        if (!Holds(condition))
                        {
                            continue;
                        }
                        return;
                    case IStandInWait operation:
                        if (operation.IsFinished)
                        {
                            continue;
                        }
                        return;
                    default:
                        return;
                }
            }
        }

        internal void Stop()
        {
            done = true;
            Engine.coroutines.Remove(this);
        }

        // Ended: whoever waits on this coroutine goes on at once.
        private void Finish()
        {
            Stop();
            foreach (Coroutine waiter in waiters.ToArray())
            {
                if (!waiter.done && ReferenceEquals(waiter.wait, this))
                {
                    waiter.Resume();
                }
            }
            waiters.Clear();
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class WaitWhile
    {
        internal readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    /// <summary>A scene load (SceneManager.LoadSceneAsync); done once the scene has loaded.</summary>
    public class AsyncOperation : IStandInWait
    {
        internal bool done;

        public bool allowSceneActivation { get; set; } = true;

        bool IStandInWait.IsFinished
        {
            get { return done; }
        }
    }
}
