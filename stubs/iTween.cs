// Stand-in for iTween: plain replacement so the game's scripts run without Unity.
// ValueTo and MoveTo, linear over "time" seconds (every easeType runs linear), advancing in each
// frame after the one of the call. Callbacks are found by name on the components of a GameObject, as
// SendMessage does (private methods included); a method returning IEnumerator is started as a
// coroutine on its component. "onupdate" goes to the tweened object with the current value,
// "oncomplete" to "oncompletetarget" when given, else to the tweened object.
// The running tweens are the Hashtables in iTween.tweens (their arguments plus the tween's state):
// clearing that list stops them. A new MoveTo replaces a running MoveTo on the same object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private const string StateKey = "standin.state";

    public static List<Hashtable> tweens = new List<Hashtable>();

    private sealed class State
    {
        public GameObject target;
        public bool move;
        public float from;
        public float to;
        public Vector3 start;
        public Vector3 end;
        public bool local;
        public float time;
        public float elapsed;
        public bool begun;
        public int frame;
    }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween.Hash: the arguments must come in name, value pairs.");
            return hash;
        }
        for (int i = 0; i < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    /// <summary>From "from" to "to" over "time"; "onupdate" gets each value.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        State state = NewState(target, args);
        state.from = Convert.ToSingle(args["from"]);
        state.to = Convert.ToSingle(args["to"]);
        Run(args, state);
    }

    /// <summary>To "position" over "time": localPosition when "isLocal" is true, else position.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        State state = NewState(target, args);
        state.move = true;
        state.end = args["position"] is Vector3 position ? position : target.transform.position;
        state.local = args["isLocal"] is bool local && local;
        Stop(target, true);
        Run(args, state);
    }

    /// <summary>Stops every tween of target, without callbacks.</summary>
    public static void Stop(GameObject target)
    {
        Stop(target, false);
    }

    private static void Stop(GameObject target, bool movesOnly)
    {
        tweens.RemoveAll(hash => hash[StateKey] is State state && ReferenceEquals(state.target, target) && (!movesOnly || state.move));
    }

    private static State NewState(GameObject target, Hashtable args)
    {
        State state = new State();
        state.target = target;
        state.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        state.frame = Engine.CurrentFrame;
        return state;
    }

    private static void Run(Hashtable args, State state)
    {
        Hashtable running = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        running[StateKey] = state;
        tweens.Add(running);
    }

    internal static void Tick()
    {
        foreach (Hashtable hash in tweens.ToArray())
        {
            if (!tweens.Contains(hash))
            {
                continue;
            }
            State state = hash[StateKey] as State;
            if (state == null || state.target == null)
            {
                tweens.Remove(hash);
                continue;
            }
            if (state.frame >= Time.frameCount || !state.target.activeInHierarchy)
            {
                continue;
            }
            Transform transform = state.target.transform;
            if (!state.begun)
            {
                state.begun = true;
                state.start = state.local ? transform.localPosition : transform.position;
            }
            state.elapsed += Time.deltaTime;
            float t = state.time <= 0f ? 1f : Math.Min(1f, state.elapsed / state.time);
            if (state.move)
            {
                Vector3 p = new Vector3(state.start.x + (state.end.x - state.start.x) * t, state.start.y + (state.end.y - state.start.y) * t, state.start.z + (state.end.z - state.start.z) * t);
                if (state.local)
                {
                    transform.localPosition = p;
                }
                else
                {
                    transform.position = p;
                }
            }
            else if (hash["onupdate"] is string onUpdate)
            {
                Send(state.target, onUpdate, state.from + (state.to - state.from) * t);
            }
            if (t >= 1f)
            {
                tweens.Remove(hash);
                if (hash["oncomplete"] is string onComplete)
                {
                    GameObject receiver = hash["oncompletetarget"] as GameObject;
                    Send(receiver == null ? state.target : receiver, onComplete, null);
                }
            }
        }
    }

    // As SendMessage: every component of go with a method of that name gets the call.
    private static void Send(GameObject go, string method, object value)
    {
        foreach (Component component in go.components.ToArray())
        {
            if (!(component is MonoBehaviour behaviour))
            {
                continue;
            }
            MethodInfo found = value == null ? null : Engine.FindMethod(behaviour.GetType(), method, 1);
            if (found != null)
            {
                Engine.Call(behaviour, found, new object[] { value });
            }
            else
            {
                Engine.SendMessage(behaviour, method);
            }
        }
    }
}
