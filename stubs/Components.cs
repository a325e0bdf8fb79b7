// Stand-in for UnityEngine (core): plain replacement so the game's scripts run without Unity.
// Built-in components with values only (no renderer, animation clips or sound output): Animator,
// AudioSource, Camera, Canvas, CanvasGroup, SpriteRenderer; and TextGenerator's width estimate.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Stores the parameters it is given; there are no clips, so every state is complete.</summary>
    public class Animator : Behaviour
    {
        /// <summary>Stand-in only: the bool parameters set so far.</summary>
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>Stand-in only: the int parameters set so far.</summary>
        public readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        /// <summary>Stand-in only: the last trigger set (null before any).</summary>
        public string lastTrigger;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
        }

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }

    public class AudioSource : Behaviour
    {
        private bool paused;

        public AudioClip clip { get; set; }

        public float time { get; set; }

        public float volume { get; set; } = 1f;

        /// <summary>Stand-in only (a Unity property too): Play was called and neither Stop nor Pause since.</summary>
        public bool isPlaying { get; private set; }

        /// <summary>Stand-in only: the clip of the last PlayOneShot.</summary>
        public AudioClip lastOneShot;

        public void Play()
        {
            isPlaying = true;
            paused = false;
        }

        public void Stop()
        {
            isPlaying = false;
            paused = false;
            time = 0f;
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            if (paused)
            {
                isPlaying = true;
                paused = false;
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            lastOneShot = clip;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class TextGenerator
    {
        /// <summary>An estimate: text length times font size times 0.6.</summary>
        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            return (str == null ? 0 : str.Length) * settings.fontSize * 0.6f;
        }
    }
}
