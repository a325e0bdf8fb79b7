// Stand-in for UnityEngine (core): plain replacement so the game's scripts run without Unity.
// GameObject: tag, layer, active state, components, Find...WithTag.
// Every GameObject has a Transform. AddComponent<RectTransform>() replaces that Transform with a
// RectTransform (same parent, children and values); do it right after creating the object, as
// references to the old Transform are not updated. Adding a component whose class carries
// [RequireComponent] first adds the required ones (UI graphics require a RectTransform).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformRef;
        internal string tagValue = "Untagged";
        internal bool activeSelfValue = true;

        // Set on a root: kept across scene loads (DontDestroyOnLoad) / a prefab template (StandIn.KeepAsAsset).
        internal bool keptRoot;
        internal bool assetRoot;
        // A template made by a scene builder goes with that scene, as Unity unloads a scene's assets.
        internal bool sceneAsset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Engine.Register(this);
            Engine.AddComponent(this, typeof(Transform));
        }

        // For Instantiate: an empty object, filled and registered by the cloner.
        internal GameObject(bool forClone)
        {
        }

        public string tag
        {
            get { return tagValue; }
            set { tagValue = value; }
        }

        public int layer { get; set; }

        public Transform transform
        {
            get { return transformRef; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformRef; !(t is null); t = t.parentRef)
                {
                    if (!t.owner.activeSelfValue)
                    {
                        return false;
                    }
                }
                return activeSelfValue;
            }
        }

        internal GameObject Root
        {
            get
            {
                Transform t = transformRef;
                while (!(t.parentRef is null))
                {
                    t = t.parentRef;
                }
                return t.owner;
            }
        }

        // A prefab template (or part of one): outside every scene.
        internal bool IsAsset
        {
            get { return !(transformRef is null) && Root.assetRoot; }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelfValue = value;
            if (wasActive != activeInHierarchy)
            {
                Engine.ActiveChanged(this, !wasActive);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Engine.AddComponent(this, typeof(T));
        }

        /// <summary>For the host: adds a component given by type (e.g. an internal class of the game).</summary>
        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T match && !component.destroyed)
                {
                    return match;
                }
            }
            return default(T);
        }

        /// <summary>Components of type T on this object and its descendants, active objects only.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            if (!activeInHierarchy)
            {
                return list.ToArray();
            }
            List<GameObject> active = new List<GameObject>();
            Engine.CollectActive(this, active);
            foreach (GameObject go in active)
            {
                foreach (Component component in go.components)
                {
                    if (component is T match && !component.destroyed)
                    {
                        list.Add(match);
                    }
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.tagValue == tag && go.activeInHierarchy)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
    }
}
