/*
 * Nudges a RectTransform vertically by mvScroll on each up or down input from ControllerManager:
 * up lowers y and down raises it, with no limit on the position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SimpleScrollControl : MonoBehaviour
{
    public float mvScroll = 4;
    public RectTransform rect;

    // Use this for initialization
    void Start()
    {
        if (rect == null)
            rect = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!(
            ControllerManager.CM.GetButtonOrJoystickUp() ||
            ControllerManager.CM.GetButtonOrJoystickDown()
            ))
        {
            return;
        }

        Vector3 pos = rect.localPosition;

        // Up is checked first, so when both report in one frame only the up step applies.
        if (ControllerManager.CM.GetButtonOrJoystickUp())
        {
            pos.y -= mvScroll;
        }
        else if(ControllerManager.CM.GetButtonOrJoystickDown())
        {
            pos.y += mvScroll;
        }

        rect.localPosition = pos;
    }
}
