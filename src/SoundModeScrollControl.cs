/*
 * Scrolls a vertical list so the selected entry sits at the top. Start takes the parent
 * RectTransform of every child Text as an element; OnEnable resets the scroll to the origin. When
 * the selection changes to another object carrying this RectTransform's tag, Update tweens y to
 * the summed heights of the elements before it, holding isMove on the shared CustomInput until the
 * tween ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
// ータ選択系ボタンにタグをつけて差し込む
public class SoundModeScrollControl : MonoBehaviour
{
    private List<RectTransform> rectElements = new List<RectTransform>();
    public float elementSpace = 15;
    RectTransform rect;
    public GameObject InicialButton;

    private GameObject beforeObj;
    private float elementHeight;

    void Start()
    {
        Text[] titles = GetComponentsInChildren<Text>();
        foreach (Text t in titles)
        {
            rectElements.Add(t.transform.parent.GetComponent<RectTransform>());
        }

        if (rectElements.Count != 0)
        {
            // Spacing is uniform: only the first element is measured and its height is used for
            // all.
            elementHeight = rectElements[0].rect.height;
        }
    }

    void OnEnable()
    {
        if (rect == null)
            rect = GetComponent<RectTransform>();

        //スクロールを元の位置に
        rect.anchoredPosition = Vector2.zero;
    }

    // Update is called once per frame
    void Update()
    {
        if (rectElements == null || rectElements.Count <= 0)
            return;

        //カーソル
        GameObject selectedObj = EventSystem.current.currentSelectedGameObject;

        if (IsSelectedTitleChanged(selectedObj))
        {
            // The first tagged selection is only remembered; scrolling starts from the next
            // change.
            if (beforeObj != null)
            {
                ControllerManager.CM.customInput.isMove = true;
                RectTransform afterRect = selectedObj.GetComponent<RectTransform>();

                float currentHeight = 0;
                foreach (RectTransform rt in rectElements)
                {
                    if (rt == null)
                        continue;

                    if (afterRect == rt)
                        break;

                    // Example: elementHeight 40, elementSpace 15 and the third element selected
                    // give two steps, y = 2 × 55 = 110.
                    currentHeight += elementHeight + elementSpace;
                }

                var currentPos = rect.localPosition;
                currentPos.y = currentHeight;

                rect.DOLocalMove(currentPos, 0.25f).SetEase(Ease.InSine).OnComplete(() =>
                    {
                        ControllerManager.CM.customInput.isMove = false;
                    });
            }
            beforeObj = selectedObj;
        }
    }

    bool IsSelectedTitleChanged(GameObject obj)
    {
        if (obj == null)
            return false;

        //調べて選択されてるタイトルが違う場合取得
        if (obj.tag != rect.tag)
            return false;

        //調べて選択されてるタイトルが前と同じだったらスルー
        if (beforeObj != null && beforeObj == obj)
            return false;

        return true;
    }
}
