/*
 * Each frame, shows the highlighted object only while this GameObject is the EventSystem's current
 * selection, so the highlight follows controller focus.
 */
using UnityEngine;
using UnityEngine.EventSystems;
// ータカーソルがあったと判断する
public class CellControl : MonoBehaviour
{
    //カーソル判定
    public GameObject highlighted;
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        if (EventSystem.current.currentSelectedGameObject == gameObject)
        {
            highlighted.SetActive(true);
        }
        else
        {
            highlighted.SetActive(false);
        }
    }
}
