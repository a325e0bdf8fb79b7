using UnityEngine;

/// <summary>
/// Base of the scene's single managers. Instance is looked up lazily, so a subclass may declare its
/// own Awake (Player does) and a destroyed instance is found again in the next scene.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // Unity's == treats a destroyed object as null.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
