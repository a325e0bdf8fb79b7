// Stand-in for UnityEngine (core): plain replacement so the game's scripts run without Unity.
// StandIn is the stand-in-only entry point the host uses to play Unity's part; Engine is its
// internal bookkeeping: objects, lifecycle messages, coroutines, Invoke, Destroy and scene loads.
//
// One frame (StandIn.RunFrame):
//  (a) Rewired players take their pending presses, releases and axes;
//  (b) Start for the behaviours not yet started (active and enabled);
//  (c) Update on every started, active, enabled behaviour (EventSystem's asks its input module to Process);
//  (d) Addressables loads complete, tweens (DOTween, iTween) advance, Invoke timers fire, coroutines
//      waiting on null / seconds / conditions / operations resume (tweens first, as in Unity, where
//      the tween engines update in Update);
//  (e) WaitForEndOfFrame resumes;  (f) pending Destroys happen;  (g) a pending scene load happens;
//  (h) time advances by FrameSeconds * timeScale.
// Every step works over a snapshot, so objects may be created and destroyed during a frame; what is
// created during a frame gets its Start on the next one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Stand-in only: the host's controls over the stand-in engine.</summary>
    public static class StandIn
    {
        /// <summary>Stand-in only: simulated seconds per frame.</summary>
        public const float FrameSeconds = 1f / 30f;

        /// <summary>Stand-in only: what Debug.isDebugBuild answers.</summary>
        public static bool DebugBuild { get; set; }

        /// <summary>Stand-in only: what Application.systemLanguage answers.</summary>
        public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>Stand-in only: what Application.persistentDataPath answers.</summary>
        public static string PersistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "standin-save");

        /// <summary>Stand-in only: set by Application.Quit; the host ends its loop on it.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Stand-in only: the application ends: raises Application.quitting.</summary>
        public static void End()
        {
            Application.RaiseQuitting();
        }

        /// <summary>Stand-in only: the name of the last loaded scene.</summary>
        public static string ActiveScene { get; internal set; } = "";

        /// <summary>Stand-in only: runs one frame (see the top of this file).</summary>
        public static void RunFrame()
        {
            Engine.RunFrame();
        }

        /// <summary>Stand-in only: the builder that creates the objects of scene name when it loads.</summary>
        public static void RegisterScene(string name, Action builder)
        {
            Engine.scenes[name] = builder;
        }

        /// <summary>
        /// Stand-in only: runs build as a scene builder runs: what it creates gets Awake and OnEnable only
        /// after it returns (object by object, in creation order), with every field it set.
        /// </summary>
        public static void Build(Action build)
        {
            Engine.Build(build);
        }

        /// <summary>
        /// Stand-in only: makes the root object go a prefab template, outside every scene: never updated
        /// or started, not found by Find*WithTag or FindObjectOfType. One made by a scene builder goes
        /// at the next scene load; one made before any scene stays. Instantiate of it makes a normal
        /// scene object. Create templates inside Build (or a scene builder) and mark them before it
        /// returns, so their own Awake and OnEnable never run.
        /// </summary>
        public static void KeepAsAsset(GameObject go)
        {
            Transform t = go.transformRef;
            if (!(t.parentRef is null))
            {
                t.parentRef.children.Remove(t);
                t.parentRef = null;
            }
            go.assetRoot = true;
            go.sceneAsset = ActiveScene != "";
        }

        /// <summary>Stand-in only: the live objects of the scene and the kept ones, in hierarchy order.</summary>
        public static IEnumerable<GameObject> Objects
        {
            get
            {
                List<GameObject> list = new List<GameObject>();
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (go.transformRef.parentRef is null)
                    {
                        Engine.CollectAll(go, list);
                    }
                }
                return list;
            }
        }
    }

    internal static class Engine
    {
        private const double Epsilon = 1e-4;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<MonoBehaviour> pendingBuild = new List<MonoBehaviour>();
        private static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        private static readonly List<SceneRequest> loads = new List<SceneRequest>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        private static int buildDepth;

        internal static double time;
        internal static double unscaledTime;
        internal static float deltaTime = StandIn.FrameSeconds;
        internal static float timeScale = 1f;
        internal static int frameCount;
        private static bool inFrame;

        // The frame something happens in: calls between two frames (from the host) count as part of
        // the frame before, so what they start goes on in the next RunFrame.
        internal static int CurrentFrame
        {
            get { return inFrame ? frameCount : frameCount - 1; }
        }

        private sealed class InvokeTimer
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public int frame;
        }

        private sealed class SceneRequest
        {
            public string name;
            public AsyncOperation operation;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        // Live objects of the scene and the kept ones (not templates), in creation order; a snapshot.
        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>(objects.Count);
            foreach (GameObject go in objects)
            {
                if (!go.destroyed && !go.IsAsset)
                {
                    list.Add(go);
                }
            }
            return list;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform))
                {
                    return UseRectTransform(go);
                }
                if (go.transformRef is null)
                {
                    Transform transform = new Transform();
                    transform.owner = go;
                    go.components.Insert(0, transform);
                    go.transformRef = transform;
                }
                return go.transformRef;
            }
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (required.requiredType != null && !HasComponent(go, required.requiredType))
                {
                    AddComponent(go, required.requiredType);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.owner = go;
            go.components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Created(behaviour);
            }
            return component;
        }

        private static bool HasComponent(GameObject go, Type type)
        {
            foreach (Component component in go.components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return true;
                }
            }
            return false;
        }

        // The RectTransform takes the Transform's place: same parent, sibling index, children and values.
        private static RectTransform UseRectTransform(GameObject go)
        {
            Transform old = go.transformRef;
            if (old is RectTransform existing)
            {
                return existing;
            }
            RectTransform rect = new RectTransform();
            rect.owner = go;
            rect.localPosition = old.localPosition;
            rect.localScale = old.localScale;
            rect.parentRef = old.parentRef;
            if (!(old.parentRef is null))
            {
                List<Transform> siblings = old.parentRef.children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            foreach (Transform child in old.children)
            {
                child.parentRef = rect;
                rect.children.Add(child);
            }
            old.children.Clear();
            old.destroyed = true;
            go.components[go.components.IndexOf(old)] = rect;
            go.transformRef = rect;
            return rect;
        }

        // A behaviour was created: its Awake and OnEnable come now, or after the running build.
        internal static void Created(MonoBehaviour behaviour)
        {
            if (buildDepth > 0)
            {
                behaviour.pendingBuild = true;
                pendingBuild.Add(behaviour);
            }
            else
            {
                Activate(behaviour);
            }
        }

        internal static void Build(Action build)
        {
            buildDepth++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            finally
            {
                buildDepth--;
            }
            if (buildDepth > 0)
            {
                return;
            }
            MonoBehaviour[] built = pendingBuild.ToArray();
            pendingBuild.Clear();
            foreach (MonoBehaviour behaviour in built)
            {
                behaviour.pendingBuild = false;
            }
            foreach (MonoBehaviour behaviour in built)
            {
                Activate(behaviour);
            }
        }

        // Awake once the object is active in the hierarchy; OnEnable when also enabled.
        internal static void Activate(MonoBehaviour behaviour)
        {
            GameObject go = behaviour.owner;
            if (behaviour.destroyed || behaviour.pendingBuild || go is null || !go.activeInHierarchy || go.IsAsset)
            {
                return;
            }
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                SendMessage(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.enableSent && !behaviour.destroyed && go.activeInHierarchy)
            {
                behaviour.enableSent = true;
                SendMessage(behaviour, "OnEnable");
            }
        }

        internal static void Deactivate(MonoBehaviour behaviour)
        {
            if (behaviour.enableSent)
            {
                behaviour.enableSent = false;
                SendMessage(behaviour, "OnDisable");
            }
        }

        // root's activeInHierarchy changed: its subtree (down to objects inactive by themselves) follows.
        internal static void ActiveChanged(GameObject root, bool nowActive)
        {
            if (root.IsAsset)
            {
                return;
            }
            List<GameObject> affected = new List<GameObject>();
            CollectActive(root, affected);
            foreach (GameObject go in affected)
            {
                foreach (Component component in go.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        if (nowActive)
                        {
                            Activate(behaviour);
                        }
                        else
                        {
                            Deactivate(behaviour);
                        }
                    }
                }
                if (!nowActive)
                {
                    StopCoroutines(go, null);
                }
            }
        }

        internal static void CollectActive(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transformRef.children)
            {
                if (child.owner.activeSelfValue)
                {
                    CollectActive(child.owner, list);
                }
            }
        }

        internal static void CollectAll(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transformRef.children)
            {
                CollectAll(child.owner, list);
            }
        }

        // The most derived method of that name with that many parameters, private or public.
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            (Type, string, int) key = (type, name, parameterCount);
            if (methodCache.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && !method.IsGenericMethodDefinition && method.GetParameters().Length == parameterCount)
                    {
                        found = method;
                        break;
                    }
                }
            }
            methodCache[key] = found;
            return found;
        }

        internal static void SendMessage(MonoBehaviour target, string name)
        {
            MethodInfo method = FindMethod(target.GetType(), name, 0);
            if (method != null)
            {
                Call(target, method, null);
            }
        }

        // Calls method on target; an IEnumerator it returns is started as a coroutine on target.
        internal static void Call(MonoBehaviour target, MethodInfo method, object[] arguments)
        {
            try
            {
                if (method.Invoke(target, arguments) is IEnumerator routine)
                {
                    StartCoroutine(target, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        internal static void LogException(Exception e)
        {
            Debug.LogError(e.ToString());
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine is null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            if (owner.owner is null || owner.destroyed || !owner.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            return StartNested(owner, routine);
        }

        internal static Coroutine StartNested(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        // Stops the coroutines owned by the behaviours of go (or by one behaviour).
        private static void StopCoroutines(GameObject go, MonoBehaviour only)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (only is null ? ReferenceEquals(coroutine.owner.owner, go) : ReferenceEquals(coroutine.owner, only))
                {
                    coroutine.Stop();
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add(new InvokeTimer { target = target, method = method, due = time + delay, frame = CurrentFrame });
        }

        internal static void MarkDestroy(Object obj)
        {
            if (!Object.IsNull(obj) && !pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        private static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        // OnDisable then OnDestroy on the components (children too), then the object counts as null.
        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> all = new List<GameObject>();
                CollectAll(go, all);
                foreach (GameObject part in all)
                {
                    foreach (Component component in part.components.ToArray())
                    {
                        if (component is MonoBehaviour behaviour)
                        {
                            Deactivate(behaviour);
                        }
                    }
                }
                foreach (GameObject part in all)
                {
                    foreach (Component component in part.components.ToArray())
                    {
                        if (component is MonoBehaviour behaviour && behaviour.awoken)
                        {
                            SendMessage(behaviour, "OnDestroy");
                        }
                    }
                }
                Transform transform = go.transformRef;
                if (!(transform.parentRef is null))
                {
                    transform.parentRef.children.Remove(transform);
                    transform.parentRef = null;
                }
                foreach (GameObject part in all)
                {
                    StopCoroutines(part, null);
                    part.destroyed = true;
                    foreach (Component component in part.components)
                    {
                        component.destroyed = true;
                    }
                    objects.Remove(part);
                }
            }
            else if (obj is Component component)
            {
                if (component is Transform)
                {
                    Debug.LogError("A Transform cannot be destroyed; destroy its GameObject instead.");
                    return;
                }
                if (component is MonoBehaviour behaviour)
                {
                    Deactivate(behaviour);
                    if (behaviour.awoken)
                    {
                        SendMessage(behaviour, "OnDestroy");
                    }
                    StopCoroutines(null, behaviour);
                }
                component.owner.components.Remove(component);
                component.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        internal static void RequestLoad(string name, AsyncOperation operation)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder is registered under that name.");
                return;
            }
            loads.Add(new SceneRequest { name = name, operation = operation });
        }

        private static void ProcessLoad()
        {
            for (int i = 0; i < loads.Count; i++)
            {
                SceneRequest request = loads[i];
                if (request.operation == null || request.operation.allowSceneActivation)
                {
                    loads.RemoveAt(i);
                    LoadNow(request.name);
                    if (request.operation != null)
                    {
                        request.operation.done = true;
                    }
                    return;
                }
            }
        }

        // Every object not kept by DontDestroyOnLoad, and the old scene's templates, go; then the
        // scene's builder makes the new ones.
        private static void LoadNow(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transformRef.parentRef is null && !go.keptRoot && (!go.assetRoot || go.sceneAsset))
                {
                    DestroyNow(go);
                }
            }
            FlushDestroys();
            StandIn.ActiveScene = name;
            Build(scenes[name]);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
            {
                foreach (Component component in go.components)
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        list.Add(behaviour);
                    }
                }
            }
            return list;
        }

        internal static void RunFrame()
        {
            inFrame = true;
            try
            {
                Rewired.ReInput.Tick();
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    if (!behaviour.started && behaviour.enableSent && !behaviour.destroyed)
                    {
                        behaviour.started = true;
                        SendMessage(behaviour, "Start");
                    }
                }
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    if (behaviour.started && behaviour.enableSent && !behaviour.destroyed)
                    {
                        SendMessage(behaviour, "Update");
                    }
                }
                AddressableAssets.Addressables.Tick();
                DG.Tweening.DOTween.Tick();
                iTween.Tick();
                FireInvokes();
                ResumeCoroutines(false);
                ResumeCoroutines(true);
                FlushDestroys();
                ProcessLoad();
            }
            finally
            {
                deltaTime = StandIn.FrameSeconds * timeScale;
                time += deltaTime;
                unscaledTime += StandIn.FrameSeconds;
                frameCount++;
                inFrame = false;
            }
        }

        private static void FireInvokes()
        {
            foreach (InvokeTimer timer in invokes.ToArray())
            {
                if (Object.IsNull(timer.target))
                {
                    invokes.Remove(timer);
                }
                else if (frameCount > timer.frame && time >= timer.due - Epsilon)
                {
                    invokes.Remove(timer);
                    MethodInfo method = FindMethod(timer.target.GetType(), timer.method, 0);
                    if (method == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + timer.target.GetType().Name + "." + timer.method + " couldn't be called.");
                    }
                    else
                    {
                        Call(timer.target, method, null);
                    }
                }
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            Coroutine[] snapshot = coroutines.ToArray();
            int[] stamps = new int[snapshot.Length];
            for (int i = 0; i < snapshot.Length; i++)
            {
                stamps[i] = snapshot[i].stamp;
            }
            for (int i = 0; i < snapshot.Length; i++)
            {
                Coroutine coroutine = snapshot[i];
                if (!coroutine.done && coroutine.stamp == stamps[i] && coroutine.Ready(endOfFrame, Epsilon))
                {
                    coroutine.Resume();
                }
            }
        }
    }
}
