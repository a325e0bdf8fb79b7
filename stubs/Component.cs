// Stand-in for UnityEngine (core): plain replacement so the game's scripts run without Unity.
// Component, Behaviour and MonoBehaviour. The messages (Awake, OnEnable, Start, Update, OnDisable,
// OnDestroy) are found by name through reflection, private or public; the most derived declaration
// is the one called (see Engine).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner is null ? null : owner.transformRef; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        internal override string GetName()
        {
            return owner is null ? base.GetName() : owner.name;
        }

        internal override void SetName(string value)
        {
            if (owner is null)
            {
                base.SetName(value);
            }
            else
            {
                owner.name = value;
            }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                {
                    return;
                }
                enabledValue = value;
                if (this is MonoBehaviour behaviour)
                {
                    if (value)
                    {
                        Engine.Activate(behaviour);
                    }
                    else
                    {
                        Engine.Deactivate(behaviour);
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Lifecycle state: Awake sent, Start sent, OnEnable sent (and no OnDisable since), waiting for
        // the end of a scene build.
        internal bool awoken;
        internal bool started;
        internal bool enableSent;
        internal bool pendingBuild;

        internal void ResetLifecycle()
        {
            awoken = false;
            started = false;
            enableSent = false;
            pendingBuild = false;
        }

        /// <summary>Runs the first step at once; null (with an error logged) on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        /// <summary>Calls the method named methodName (no arguments) after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time);
        }
    }
}
