/*
 * Mirrors the B button on a close button. On enable the icon takes the sprite ControllerManager
 * gives for B and the icon, frame and text reset to their normal look; while B is held, the icon
 * and text turn gray and the frame switches to its pushed sprite until release.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

public class CloseButton : MonoBehaviour
{
    public Image ButtonIcon;
    public Image Frame;
    public Text CloseText;

    public Sprite normalBIcon;
    public Sprite pushBIcon;

    public Sprite normalFrame;
    public Sprite pushFrame;

    // Use this for initialization
    void OnEnable()
    {
        ButtonIcon.sprite = ControllerManager.CM.GetButtonSprite(B_KEY.B);
        ButtonIcon.color = Color.white;
        Frame.sprite = normalFrame;
        CloseText.color = Color.white;
    }

    // Update is called once per frame
    void Update()
    {
        if (ControllerManager.CM.GetButtonDown(B_KEY.B))
        {
            ButtonIcon.color = Color.gray;
            Frame.sprite = pushFrame;
            CloseText.color = Color.gray;
        }
        if(ControllerManager.CM.GetButtonUp(B_KEY.B))
        {
            ButtonIcon.color = Color.white;
            Frame.sprite = normalFrame;
            CloseText.color = Color.white;
        }
    }
}
