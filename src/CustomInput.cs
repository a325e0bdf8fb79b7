/*
 * Feeds a StandaloneInputModule from ControllerManager instead of Unity's input axes. Its isMove
 * flag, which other UI scripts set through ControllerManager.CM.customInput, blocks A/B presses
 * and nonzero navigation while a tween or held press is under way.
 */
using UnityEngine;
using UnityEngine.EventSystems;
// ーターボタン判定に挿し込むクラス。Rewiredを使うのでFindObjectOf<EventSystem>.GetComponent<cu.CustomInput>.isMove = trueで入力を無効化できる
public class CustomInput : BaseInput
{
    public StandaloneInputModule standaloneInputModule;
    public bool isMove;

    protected override void Start()
    {
        // The override is installed once here, so standaloneInputModule must already be assigned.
        standaloneInputModule.inputOverride = this;
    }

    public override bool GetButtonDown(string buttonName)
    {
        if(buttonName.Equals("A"))
        {
            if (isMove)
                return false;
            return ControllerManager.CM.GetButtonDown(B_KEY.A);
        }

        if (buttonName.Equals("B"))
        {
            if (isMove)
                return false;
            return ControllerManager.CM.GetButtonDown(B_KEY.B);
        }

        // Any other button name reads as not pressed.
        return false;
    }

    public override float GetAxisRaw(string axisName)
    {
        float axisValue = 0;

        if (axisName.Equals("MoveV"))
        {
            // A D-pad press gives a full step of ±1, Down overriding Up in the same frame; only
            // with no press does the analog axis value pass through.
            if (ControllerManager.CM.GetButtonDown(B_KEY.Up))
                axisValue = 1;
            if (ControllerManager.CM.GetButtonDown(B_KEY.Down))
                axisValue = -1;

            if (axisValue == 0)
                axisValue = ControllerManager.CM.GetAxis(B_KEY.MoveV);
        }
        else if (axisName.Equals("MoveH"))
        {
            if (ControllerManager.CM.GetButtonDown(B_KEY.Right))
                axisValue = 1;
            if (ControllerManager.CM.GetButtonDown(B_KEY.Left))
                axisValue = -1;

            if (axisValue == 0)
                axisValue = ControllerManager.CM.GetAxis(B_KEY.MoveH);
        }

        if (axisValue != 0 && isMove)
            return 0;

        return axisValue;
    }
}
