// Stand-in for UnityEngine (core): plain replacement so the game's scripts run without Unity.
// Value types and enums: vectors, colour, rect, layer names, languages, text anchors.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0f, 0f); }
        }

        public float sqrMagnitude
        {
            get { return x * x + y * y; }
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }
    }

    // No rotation is modelled; Instantiate takes one and ignores it.
    public struct Quaternion
    {
        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1f, 1f, 1f, 1f); }
        }

        public static Color gray
        {
            get { return new Color(0.5f, 0.5f, 0.5f, 1f); }
        }
    }

    /// <summary>A RectTransform's rect: its size is the sizeDelta.</summary>
    public struct Rect
    {
        private readonly float w;
        private readonly float h;

        /// <summary>
        /// Unlike Unity's Rect, this holds only a size: no x, y or position.
        /// </summary>
        internal Rect(float width, float height)
        {
            w = width;
            h = height;
        }

        public float width
        {
            get { return w; }
        }

        public float height
        {
            get { return h; }
        }

        public Vector2 size
        {
            get { return new Vector2(w, h); }
        }
    }

    [Serializable]
    public class RectOffset
    {
        public int left { get; set; }

        public int right { get; set; }

        public int top { get; set; }

        public int bottom { get; set; }
    }

    /// <summary>An Animator has no clips here, so its current state is always complete.</summary>
    public struct AnimatorStateInfo
    {
        public float normalizedTime
        {
            get { return 1f; }
        }
    }

    public struct TextGenerationSettings
    {
        public int fontSize;
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default":
                    return 0;
                case "UI":
                    return 5;
                case "Player":
                    return 8;
                // Other names give -1 here; Unity does so only for layers the project leaves
                // undefined.
                default:
                    return -1;
            }
        }
    }

    public enum SystemLanguage
    {
        /// <summary>
        /// Numbered from 0 in this order, unlike Unity's longer enum.
        /// </summary>
        Chinese,
        English,
        French,
        German,
        Indonesian,
        Italian,
        Japanese,
        Korean,
        Portuguese,
        Russian,
        Spanish,
        Thai,
        Turkish,
        Unknown
    }

    public enum TextAnchor
    {
        /// <summary>
        /// Worth 0 here; in Unity it is 4 of nine anchors.
        /// </summary>
        MiddleCenter
    }
}
