// Stand-in for UnityEngine (core): plain replacement so the game's scripts run without Unity.
// Object: name, "destroyed equals null", Instantiate (whole-hierarchy clone), Destroy (end of frame),
// DontDestroyOnLoad and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";

        // Set once the object is really destroyed (at the end of the frame of Destroy).
        internal bool destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value;
        }

        internal static bool IsNull(Object obj)
        {
            return obj is null || obj.destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        // Identity equality (so the hash stays stable); a destroyed object also equals null.
        public override bool Equals(object other)
        {
            if (other is null)
            {
                return destroyed;
            }
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Uses the short type name, while Unity prints the full one, for example
        /// UnityEngine.GameObject.
        /// </summary>
        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>
        /// The rotation argument is ignored here, as in the next overload, while Unity gives the
        /// clone that rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Cloner.Clone(original, null, true, position, false);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Cloner.Clone(original, parent, true, position, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return Cloner.Clone(original, parent, false, new Vector3(), worldPositionStays);
        }

        /// <summary>Marks obj; it is destroyed at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            Engine.MarkDestroy(obj);
        }

        /// <summary>Keeps the root GameObject of target (a GameObject or a Component) across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            // For a child object its root is kept here, while Unity keeps only root GameObjects
            // and logs a warning for others.
            GameObject go = target as GameObject;
            if (go is null && target is Component component)
            {
                go = component.gameObject;
            }
            if (!IsNull(go))
            {
                go.Root.keptRoot = true;
            }
        }

        /// <summary>A live component of type T on an active object of the scene or kept objects.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.components)
                {
                    if (component is T match && !component.destroyed)
                    {
                        return match;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Instantiate: clones the whole hierarchy of a GameObject (or of a Component's GameObject), copying
    /// every instance field of every component along its class chain. Arrays, List, Dictionary and
    /// plain [Serializable] classes are copied into new instances; references to objects inside the
    /// original hierarchy are pointed at their clones.
    /// </summary>
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, bool> structHasReferences = new Dictionary<Type, bool>();

        internal static T Clone<T>(T original, Transform parent, bool setPosition, Vector3 position, bool worldPositionStays) where T : Object
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            // Only a GameObject or a Component can be cloned here, since map[original] must hold
            // it at the end, while Unity's Instantiate also clones other Objects, such as a
            // ScriptableObject.
            GameObject sourceRoot = original as GameObject;
            if (sourceRoot is null && original is Component component)
            {
                sourceRoot = component.gameObject;
            }
            List<GameObject> sources = new List<GameObject>();
            Engine.CollectAll(sourceRoot, sources);
            List<GameObject> clones = new List<GameObject>();
            foreach (GameObject source in sources)
            {
                GameObject clone = new GameObject(true);
                map[source] = clone;
                clones.Add(clone);
                foreach (Component part in source.components)
                {
                    map[part] = RuntimeHelpers.GetUninitializedObject(part.GetType());
                }
            }
            for (int i = 0; i < sources.Count; i++)
            {
                GameObject source = sources[i];
                GameObject clone = clones[i];
                clone.name = source.name;
                clone.tagValue = source.tagValue;
                clone.layer = source.layer;
                clone.activeSelfValue = source.activeSelfValue;
                foreach (Component part in source.components)
                {
                    Component copy = (Component)map[part];
                    CopyFields(part, copy, map);
                    copy.destroyed = false;
                    copy.owner = clone;
                    if (copy is MonoBehaviour behaviour)
                    {
                        behaviour.ResetLifecycle();
                    }
                    clone.components.Add(copy);
                }
                clone.transformRef = (Transform)map[source.transformRef];
            }

            GameObject rootClone = clones[0];
            rootClone.name = sourceRoot.name + "(Clone)";
            Transform rootTransform = rootClone.transformRef;
            rootTransform.parentRef = null;
            if (!Object.IsNull(parent))
            {
                rootTransform.parentRef = parent;
                parent.children.Add(rootTransform);
            }
            if (setPosition)
            {
                rootTransform.position = position;
            }
            else if (worldPositionStays)
            {
                rootTransform.position = sourceRoot.transformRef.position;
            }

            foreach (GameObject clone in clones)
            {
                Engine.Register(clone);
            }
            foreach (GameObject clone in clones)
            {
                foreach (Component part in clone.components)
                {
                    if (part is MonoBehaviour behaviour)
                    {
                        Engine.Created(behaviour);
                    }
                }
            }
            return (T)map[original];
        }

        private static FieldInfo[] Fields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
                fields = list.ToArray();
                fieldCache[type] = fields;
            }
            return fields;
        }

        /// <summary>
        /// Every field is copied here, including private fields without SerializeField,
        /// NonSerialized fields, Dictionary fields and delegates, while Unity's Instantiate copies
        /// only serialized fields and leaves the rest at the values a new instance starts with.
        /// </summary>
        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in Fields(source.GetType()))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), map));
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value is null)
            {
                return null;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate || value is Type)
            {
                return value;
            }
            if (type.IsValueType)
            {
                if (!HasReferences(type))
                {
                    return value;
                }
                object boxed = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, boxed, map);
                return boxed;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Object)
            {
                return value;
            }
            if (value is Array array && array.Rank == 1)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type, list.Count);
                map[value] = copy;
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary dictionary = (IDictionary)value;
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy[CopyValue(entry.Key, map)] = CopyValue(entry.Value, map);
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly
                && (type.Namespace == null || !type.Namespace.StartsWith("System", StringComparison.Ordinal)))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                // Registering the copy in the map keeps shared references shared, so two fields
                // that point at one instance still share one copy, while Unity's plain
                // serialization gives each field its own copy unless it uses SerializeReference.
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        private static bool HasReferences(Type type)
        {
            if (!structHasReferences.TryGetValue(type, out bool result))
            {
                structHasReferences[type] = false;
                foreach (FieldInfo field in Fields(type))
                {
                    Type fieldType = field.FieldType;
                    if (!fieldType.IsValueType || (!fieldType.IsPrimitive && !fieldType.IsEnum && HasReferences(fieldType)))
                    {
                        result = true;
                        break;
                    }
                }
                structHasReferences[type] = result;
            }
            return result;
        }
    }
}
