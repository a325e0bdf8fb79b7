using UnityEngine;

/// <summary>
/// Plays the part of the UI's animation clips, which the stand-in Animator does not have: a
/// panel shows while any of its bools on this object's Animator is true.
/// </summary>
public class ShowWhileBools : MonoBehaviour
{
    public GameObject panel;
    public string[] bools;
    private Animator animator;

    /// <summary>The panel shows while any of the bools of animator is true.</summary>
    public static GameObject Add(Animator animator, GameObject panel, params string[] bools)
    {
        ShowWhileBools show = animator.gameObject.AddComponent<ShowWhileBools>();
        show.animator = animator;
        show.panel = panel;
        show.bools = bools;
        return panel;
    }

    private void Update()
    {
        bool open = false;
        foreach (string name in bools)
        {
            bool value;
            open |= animator.bools.TryGetValue(name, out value) && value;
        }
        if (panel.activeSelf != open)
        {
            panel.SetActive(open);
        }
    }
}
