// Stand-in for UnityEngine (core): plain replacement so the game's scripts run without Unity.
// Time, Screen, Debug, Application, Mathf, JsonUtility (handing on to Newtonsoft.Json), the
// attributes the scripts carry, and the plain assets (ScriptableObject, TextAsset, Sprite, AudioClip,
// Font).
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled seconds since the start, at the beginning of this frame.</summary>
        public static float time
        {
            get { return (float)Engine.time; }
        }

        public static float deltaTime
        {
            get { return Engine.deltaTime; }
        }

        public static float timeScale
        {
            get { return Engine.timeScale; }
            set { Engine.timeScale = Math.Max(0f, value); }
        }

        public static int frameCount
        {
            get { return Engine.frameCount; }
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }

    /// <summary>Lines go to standard output as they happen.</summary>
    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return StandIn.DebugBuild; }
        }

        public static void Log(object message)
        {
            Console.Out.WriteLine("log: " + message);
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("error: " + message);
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("warning: " + message);
        }
    }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            get { return StandIn.SystemLanguage; }
        }

        public static string persistentDataPath
        {
            get { return StandIn.PersistentDataPath; }
        }

        /// <summary>Ends the host's loop (sets StandIn.QuitRequested).</summary>
        public static void Quit()
        {
            StandIn.QuitRequested = true;
        }

        /// <summary>Raised once when the host ends (StandIn.End), by Quit or the end of its input.</summary>
        public static event Action quitting;

        internal static void RaiseQuitting()
        {
            quitting?.Invoke();
        }
    }

    public static class Mathf
    {
        public static int Min(int a, int b)
        {
            return a < b ? a : b;
        }

        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        public static float Clamp01(float value)
        {
            return value < 0f ? 0f : (value > 1f ? 1f : value);
        }
    }

    /// <summary>
    /// As Unity's: public fields and [SerializeField] private fields only (no properties), enums as
    /// numbers; arrays and lists are replaced, not appended to, when reading into an object.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            return JsonConvert.SerializeObject(obj, Formatting.None, settings);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);
        }

        private sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                        {
                            members.Add(field);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    /// <summary>GameObject.AddComponent adds the required component first when it is missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type requiredType;

        public RequireComponent(Type requiredComponent)
        {
            requiredType = requiredComponent;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }
    }

    /// <summary>A name only (the host creates them with new and sets name).</summary>
    public sealed class Sprite : Object
    {
    }

    /// <summary>A name only (the host creates them with new and sets name).</summary>
    public sealed class AudioClip : Object
    {
    }

    /// <summary>A name only (the host creates them with new and sets name).</summary>
    public class Font : Object
    {
    }
}
