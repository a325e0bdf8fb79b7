/*
 * Pages a strip horizontally by one mvWidth step per right or left input, tweening over 0.25 s and
 * ignoring input until the tween completes. Position is clamped between MaxPos and 0, nowCount
 * between 0 and 56, and each press that leaves nowCount at 56 calls the Steam encyclopedia
 * achievement helper.
 */
using UnityEngine;
using DG.Tweening;

public class VerticalScrollControl : MonoBehaviour
{
    RectTransform rect;
    public float mvWidth = -858;

    bool isMove;

    int nowCount;
    const int maxCount = 56;

    public float MaxPos = -47626.130f;

    // Use this for initialization
    void Start()
    {
        rect = GetComponent<RectTransform>();
        nowCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (isMove)
            return;

        if(!(
            ControllerManager.CM.GetButtonOrJoystickRight() ||
            ControllerManager.CM.GetButtonOrJoystickLeft()
            ))
        {
            return;
        }

        Vector3 pos = rect.localPosition;

        if (ControllerManager.CM.GetButtonOrJoystickRight())
        {
            // mvWidth is negative by default, so right moves x toward MaxPos; for example, one
            // right press from 0 gives -858.
            pos.x += mvWidth;
            nowCount = Mathf.Min(nowCount + 1, maxCount);
        }
        else if(ControllerManager.CM.GetButtonOrJoystickLeft())
        {
            pos.x -= mvWidth;
            nowCount = Mathf.Max(0, nowCount - 1);
        }

        if(pos.x > 0)
        {
            pos.x = 0;
        }

        if(pos.x < MaxPos)
        {
            pos.x = MaxPos;
        }
        
        if(nowCount == maxCount && !isMove)
        {
            SteamAchieveUtils.OnRealAllEncyclopedia();
        }

        isMove = true;
        rect.DOLocalMove(pos, 0.25f).SetEase(Ease.InSine).OnComplete(() =>
        {
            isMove = false;
        });
    }
}
