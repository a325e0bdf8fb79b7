/*
 * Shows the credits in one of two ways. NormalViewing leaves the list for the player to scroll.
 * FlowCreditPanelCroutine locks scrolling, pads the content so it starts off-screen, and tweens it
 * upward over 120 seconds. The tween end and a B release both reach FinishFlowCreditPanel, which
 * runs the stored callback three seconds later. isFlow limits Update's B check to a running flow.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CreditPanel : MonoBehaviour
{
    public GameObject closeButton = null;
    public GameObject Element1 = null;
    public GameObject[] TransLation = null;
    public GameObject[] ElementCH = null;
    public GameObject CHLogo = null;
    public GameObject Element6 = null;
    public GameObject[] EndElement = null;
    public GameObject DraneViaLogo = null;
    public RectTransform ContentRect = null;

    private bool isFlow = false;
    private event System.Action _nextEvent;

    // ---開いているときに何か入力したら---
    private void Update()
    {
        // GetButtonUp fires on release, so a B press ends the flow early.
        if (isFlow == true && ControllerManager.CM.GetButtonUp(B_KEY.B))
        {
            FinishFlowCreditPanel();
            isFlow = false;
        }
    }

    // ---スクロールして表示---
    public void NormalViewing()
    {
        isFlow = false;
        foreach (var element in EndElement)
        {
            element.SetActive(false);
        }

        // For example, a screen 1080 px tall gets 108 px of space under the last element.
        Element6.GetComponent<HorizontalLayoutGroup>().padding.bottom = (int)(Screen.height * 0.1f);
        SelectChOrOtherView();
    }

    // ---コルーチンの実態。クレジットが流れる---
    public IEnumerator FlowCreditPanelCroutine(System.Action nextEvent)
    {
        isFlow = true;
        _nextEvent = nextEvent;
        GetComponent<ScrollRect>().vertical = false;
        closeButton.SetActive(false);
        // At 1080 px this is 1188 px, so the first element starts below the bottom edge and
        // scrolls in.
        Element1.GetComponent<HorizontalLayoutGroup>().padding.top = (int)(Screen.height * 1.1f);

        HorizontalLayoutGroup logoLayout = DraneViaLogo.GetComponent<HorizontalLayoutGroup>();
        logoLayout.padding.top = (int)(Screen.height * 0.95f);
        logoLayout.padding.left = (int)(Screen.width * 0.33f);
        logoLayout.padding.right = (int)(Screen.width * 0.33f);
        logoLayout.padding.bottom = (int)(Screen.height * 0.33f);


        SelectChOrOtherView();

        // The one-frame wait lets the layout apply the new padding before ContentRect.sizeDelta.y
        // is read for the tween's end value.
        yield return null;

        // Ends at content height minus one screen, so the last screenful stays visible. iTween
        // calls the two handlers by method name.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0.0f,
            "to", ContentRect.sizeDelta.y - Screen.height,
            "time", 120.0f,
            "easeType", "linear",
            "onupdate", "FlowCreditPanelTween",
            "oncomplete", "FinishFlowCreditPanel"
        ));
    }

    // ---コルーチンと連動してクレジットが流れるｙさじょう---
    public void FlowCreditPanelTween(float value)
    {
        ContentRect.localPosition = new Vector3(0.0f, value, 0.0f);
        ContentRect.anchoredPosition = new Vector2(0.0f, value);
    }

    // ---開いているときに何か入力したら---
    public void FinishFlowCreditPanel()
    {
        isFlow = false;
        // With no callback stored, finishing only clears isFlow.
        if (_nextEvent != null)
            StartCoroutine(FinishFlowCreditPanelCoroutine());
    }

    private IEnumerator FinishFlowCreditPanelCoroutine()
    {
        yield return new WaitForSeconds(3.0f);
        _nextEvent();
    }

    // ---UIの状態によって表示するクレジットを変える---
    private void SelectChOrOtherView()
    {
        if (DataManager.sv.readDataOnDLC.language == Language.CH)
        {
            foreach (var element in TransLation)
            {
                element.SetActive(false);
            }
            foreach (var element in ElementCH)
            {
                element.SetActive(true);
            }
            var LogoH = CHLogo.GetComponent<HorizontalLayoutGroup>();
            // The two 39% paddings leave 22% of the screen width for the Chinese logo.
            LogoH.padding.left = (int)(Screen.width * 0.39f);
            LogoH.padding.right = (int)(Screen.width * 0.39f);
        }
        else
        {
            foreach (var element in TransLation)
            {
                element.SetActive(true);
            }
            foreach (var element in ElementCH)
            {
                element.SetActive(false);
            }
        }
    }
}
