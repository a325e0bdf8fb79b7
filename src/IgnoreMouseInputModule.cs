/*
 * Replaces the input module's Process. It sends update, move and submit events to the selected
 * object, each only while the earlier one was unused, and sends mouse events only when
 * isMouseAllow is on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

class IgnoreMouseInputModule : StandaloneInputModule
{
    [Header("マウス（タッチ）操作許可")]
    public bool isMouseAllow = false;

    public override void Process()
    {
        bool usedEvent = SendUpdateEventToSelectedObject();

        if (eventSystem.sendNavigationEvents)
        {
            if (!usedEvent)
            {
                // When the update event was used, neither move nor submit is sent this frame.
                usedEvent |= SendMoveEventToSelectedObject();
            }

            if (!usedEvent)
            {
                SendSubmitEventToSelectedObject();
            }
        }
        if (isMouseAllow)
        {
            ProcessMouseEvent();
        }
    }
}
