/*
 * Drives one floor-select entry: its button icon is visible only while this object is selected.
 * While the floor panel is open, releasing A invokes OnUp and releasing B closes the panel. Each
 * press holds isMove on the shared CustomInput until its release, so navigation stays locked in
 * between.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectFloorUI : MonoBehaviour
{
    //ボタン画像
    public Image ButtonIcon;

    public UnityEngine.Events.UnityEvent OnUp;
    // Use this for initialization
    void OnEnable()
    {
        ButtonIcon.color = Color.white;
    }
    // Update is called once per frame
    void Update()
    {
        if (EventSystem.current.currentSelectedGameObject == gameObject)
        {
            ButtonIcon.gameObject.SetActive(true);
        }
        else
        {
            ButtonIcon.gameObject.SetActive(false);
            return;
        }

        // Input is ignored while the panel is closed, though the icon still tracks selection.
        if (UtilManager.Instance.SelectFloorPanelStatus == UtilManager.eSelectFloorPanelStatus.Close)
        {
            return;
        }

        if (ControllerManager.CM.GetButtonDown(B_KEY.A))
        {
            ButtonIcon.color = Color.gray;
            ControllerManager.CM.customInput.isMove = true;
        }

        if (ControllerManager.CM.GetButtonUp(B_KEY.A))
        {
            ButtonIcon.color = Color.white;
            ControllerManager.CM.customInput.isMove = false;
            OnUp.Invoke();
        }

        if (ControllerManager.CM.GetButtonDown(B_KEY.B))
        {
            ControllerManager.CM.customInput.isMove = true;
        }

        if (ControllerManager.CM.GetButtonUp(B_KEY.B))
        {
            ControllerManager.CM.customInput.isMove = false;
            UtilManager.Instance.CloseSelectFloorPanel();
        }

    }
}
