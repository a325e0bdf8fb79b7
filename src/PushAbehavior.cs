/*
 * Shows the A-button icon and grays it while the send-text button is held, also locking UI
 * navigation through isMove until release.
 */
using UnityEngine;
using UnityEngine.UI;

public class PushAbehavior : MonoBehaviour
{
    public Image ButtonIcon;

    // Start is called before the first frame update
    void OnEnable()
    {
        ButtonIcon.sprite = ControllerManager.CM.GetButtonSprite(B_KEY.A);
        ButtonIcon.color = Color.white;
    }

    // Update is called once per frame
    void Update()
    {
        // While the back log is open nothing is updated, so a tint or lock set earlier stays as it
        // was.
        if (TalkManager.Instance.BackLogStatus == TalkManager.eBackLogStatus.Open)
            return;

        if (RewiredPlayerController.IsPushSendTextButtonDown())
        {
            ButtonIcon.color = Color.gray;
            ControllerManager.CM.customInput.isMove = true;
        }
        
        if(RewiredPlayerController.IsPushSendTextButtonUp())
        {
            ButtonIcon.color = Color.white;
            ControllerManager.CM.customInput.isMove = false;
        }
    }
}
