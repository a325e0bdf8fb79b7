using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's helpers for building what a Unity scene or prefab holds: named objects in a
/// hierarchy, with the components the scripts look up.
/// </summary>
public static class Make
{
    /// <summary>An object under parent (a UI object: it has a RectTransform).</summary>
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>The object at path ("a/b/c") under root, made where it is missing.</summary>
    public static GameObject Path(GameObject root, string path)
    {
        GameObject current = root;
        foreach (string name in path.Split('/'))
        {
            Transform child = current.transform.Find(name);
            current = child != null ? child.gameObject : Obj(name, current);
        }
        return current;
    }

    public static Text Text(string name, GameObject parent, string text = "", bool active = true)
    {
        Text component = Obj(name, parent, active).AddComponent<Text>();
        component.text = text;
        component.fontSize = 30;
        return component;
    }

    public static Image Image(string name, GameObject parent, bool active = true)
    {
        return Obj(name, parent, active).AddComponent<Image>();
    }

    public static Animator Anim(string name, GameObject parent, bool active = true)
    {
        return Obj(name, parent, active).AddComponent<Animator>();
    }

    /// <summary>A button with a readable label (a child Text) that calls onClick when submitted.</summary>
    public static Button Button(string name, GameObject parent, UnityAction onClick, string label = null)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        if (label != null)
        {
            Text(name + "Label", go, label);
        }
        return button;
    }

    public static CanvasGroup Group(string name, GameObject parent, bool active = true)
    {
        return Obj(name, parent, active).AddComponent<CanvasGroup>();
    }

    /// <summary>Sets a serialized private field, as the scene file does.</summary>
    public static void Set(object component, string field, object value)
    {
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(component, value);
    }

    public static Sprite Sprite(string name)
    {
        Sprite sprite = new Sprite();
        sprite.name = name;
        return sprite;
    }

    public static AudioClip Clip(string name)
    {
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }

    public static Font Font(string name)
    {
        Font font = new Font();
        font.name = name;
        return font;
    }
}
