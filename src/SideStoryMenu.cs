/*
 * While enabled, makes the buttons in hideList non-interactable and, once every ScrollControl in
 * scrollList has gathered its cells, sets the initial focus a single time. It first tries to
 * restore the cell named by ControllerManager's lastObjName; failing that, it keeps the current
 * selection if it is one of the cells, or else selects the first cell found.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SideStoryMenu : MonoBehaviour
{
    public List<Button> hideList;
    public List<ScrollControl> scrollList;

    bool isFirstFocusCheck;

    void OnEnable()
    {
        foreach (Button bt in hideList)
        {
            bt.interactable = false;
        }

        isFirstFocusCheck = false;
    }

    /// <summary>
    /// On close every button in hideList becomes interactable, including any that were
    /// non-interactable before the menu opened.
    /// </summary>
    void OnDisable()
    {
        foreach (Button bt in hideList)
        {
            bt.interactable = true;
        }
    }
    
    void Update()
    {
        if (isFirstFocusCheck)
            return;

        // Returns without setting isFirstFocusCheck, so the check repeats each frame until every
        // strip reports isStartEnd.
        foreach (ScrollControl sc in scrollList)
        {
            if(!sc.isStartEnd)
                return;
        }
        
        if (!LastFocusChk())
        {
            FocusChk();
        }

        isFirstFocusCheck = true;
    }

    bool LastFocusChk()
    {
        if (string.IsNullOrEmpty(ControllerManager.CM.lastObjName))
            return false;

        foreach (ScrollControl sc in scrollList)
        {
            foreach (RectTransform rt in sc.cells)
            {
                if (rt == null)
                    continue;

                if (rt.name == ControllerManager.CM.lastObjName)
                {
                    GameObject obj = rt.gameObject;
                    EventSystem.current.SetSelectedGameObject(obj);

                    // Clearing both makes this restore happen only once.
                    ControllerManager.CM.lastObjName = null;
                    ControllerManager.CM.notOpen = false;
                    return true;
                }
            }
        }

        return false;
    }

    void FocusChk()
    {
        GameObject selObj = null;

        foreach (ScrollControl sc in scrollList)
        {
            foreach (RectTransform rt in sc.cells)
            {
                if (rt == null)
                    continue;

                if (selObj == null)
                {
                    selObj = rt.gameObject;

                    // With nothing selected at all, the first non-null cell is focused at once.
                    if (EventSystem.current.currentSelectedGameObject == null)
                    {
                        Debug.Log("★フォーカスそのものが無い！[" + selObj.name + "]へフォーカス");
                        EventSystem.current.SetSelectedGameObject(selObj);
                        return;
                    }
                }

                if (rt.name == EventSystem.current.currentSelectedGameObject.name)
                {
                    return;
                }
            }
        }

        // Reached when the current selection matches no cell: focus moves to the first non-null
        // cell, or to null if every list is empty.
        EventSystem.current.SetSelectedGameObject(selObj);
    }
}
