/*
 * Scrolls a horizontal strip so the selected cell lines up at the left. After a delay, Start
 * collects every active RectTransform sharing this object's tag as cells and sets isStartEnd,
 * which SideStoryMenu waits on. Update then watches the EventSystem selection and, when it moves
 * to another same-tagged object, tweens this RectTransform left by the widths of all cells before
 * it, holding isMove on the shared CustomInput for the tween; OnEnable reselects the last cell
 * seen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
// ータ選択系ボタンにタグをつけて差し込む
public class ScrollControl : MonoBehaviour
{
    public float initialLeft = 10;
    public bool isStartEnd;
    public List<RectTransform> cells = new List<RectTransform>();
    RectTransform rect;

    private GameObject beforeObj;

    void Start()
    {
        cells = new List<RectTransform>();
        rect = GetComponent<RectTransform>();
        // Cells are gathered only after 0.5 s, in the order FindGameObjectsWithTag returns them;
        // until then Update returns early and isStartEnd stays false.
        StartCoroutine(Utils.DelayMethod(0.5f, () =>
            {
                foreach(GameObject obj in GameObject.FindGameObjectsWithTag(tag))
                {
                    if (obj == gameObject)
                        continue;
                    if (!obj.activeSelf)
                        continue;
                    if (obj.GetComponent<RectTransform>() == null)
                        continue;

                    cells.Add(obj.GetComponent<RectTransform>());
                }

                isStartEnd = true;

                // On the first opening of an UnderLaw strip, focus goes to the second-to-last
                // cell, or the first cell when there is only one, and any pending lastObjName is
                // dropped.
                if (ControllerManager.CM.notOpen && tag == "UnderLaw")
                {
                    GameObject select;
                    if (cells.Count > 1)
                        select = cells[cells.Count - 2].gameObject;
                    else
                        select = cells[0].gameObject;

                    EventSystem.current.SetSelectedGameObject(select);
                    ControllerManager.CM.lastObjName = null;
                    ControllerManager.CM.notOpen = false;
                }
            }));
    }

    void OnEnable()
    {
        if (beforeObj != null)
        {
            EventSystem.current.SetSelectedGameObject(beforeObj);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (cells == null || cells.Count <= 0)
            return;

        //フォーカスされているObjを調べ選択理された項目を判断
        GameObject selectedObj = EventSystem.current.currentSelectedGameObject;

        if (selectedObj == null)
            return;

        //調べて選択されてるタイトルが違う場合取得
        if (selectedObj.tag != tag)
            return;

        //調べて選択されてるタイトルが前と同じだったらスルー
        if (beforeObj != null && beforeObj == selectedObj)
            return;

        // The very first selection is only recorded, not scrolled to.
        if (beforeObj != null)
        {
            ControllerManager.CM.customInput.isMove = true;
            RectTransform afterRect = selectedObj.GetComponent<RectTransform>();

            float length = initialLeft;
            foreach (RectTransform rt in cells)
            {

                if (rt == null)
                    continue;

                if (afterRect == rt)
                    break;

                // Example: initialLeft 10 and cells of width 200 and 150 before the target give 10
                // + 200 + 150 = 360, so x becomes -360.
                length += rt.rect.width;
            }

            length *= -1;

            Vector3 pos = rect.localPosition;
            pos.x = length;
            rect.DOLocalMove(pos, 0.25f).SetEase(Ease.InSine).OnComplete(() =>
                {
                    ControllerManager.CM.customInput.isMove = false;
                });
        }
        beforeObj = selectedObj;
    }
}
