/*
 * Runs the title screen: the top buttons, the load, menu, side-story, sound, encyclopedia,
 * language, controller-guide and credit panels, and the hand-off to the "Main" scene. UiStatus
 * acts as a small state machine. Each Push method checks it, sets it to Running while an Animator
 * bool plays and a timed coroutine waits, and then sets it to the open panel's value. Update
 * watches the B button, and PushClosePanelCoroutine picks the matching close routine from
 * UiStatus. Start restores game state, language, music, save-slot text and, after a side-story
 * run, the side-story panel's scroll position and focus. Values kept in CurrentState carry these
 * settings across scene loads.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Title-screen controller; UI button events and Update call its methods, and UiStatus decides
/// which of those calls take effect.
/// </summary>
public class StartManager : SingletonMonoBehaviour<StartManager>
{
    // ********************************************************************************
    // オブジェクトのアサイン
    // ********************************************************************************

    public GameObject MainUI;
    /// <summary>
    /// Its sortingOrder is switched between 2 and 0 by HideAndViewUibutton.
    /// </summary>
    public Canvas BackImageCanvas;
    /// <summary>
    /// Indexed 0 to 7 by UpdateSaveSlotText, so this needs at least eight entries, matching
    /// SavePanelSlotDate.
    /// </summary>
    public Text[] SavePanelSlotTitle;
    /// <summary>
    /// Filled only for used slots; an empty slot's date text is left as it is.
    /// </summary>
    public Text[] SavePanelSlotDate;
    /// <summary>
    /// PushOpenCreditButton instantiates it under MainUI's parent, and Update destroys that copy
    /// when B is released.
    /// </summary>
    public GameObject CreditPanelPref;
    /// <summary>
    /// Activated only in Start, and only when CurrentState.GameClear is set, together with
    /// SideStoryLine.
    /// </summary>
    public GameObject SideStoryObj;
    public GameObject SideStoryLine;
    /// <summary>
    /// Receives "FadeOut_Black" before every scene load from this screen and "FadeOut_Black2" when
    /// Start runs on a non-first launch.
    /// </summary>
    public Animator stagingObj;
    /// <summary>
    /// The x position of its "ScrollViewUnder/Viewport/Content" child is saved in PushEPSSGame and
    /// written back by SideStoryPanelOnStart after the side-story scene returns.
    /// </summary>
    public GameObject SideStoryPanel;
    // ********************************************************************************
    // 内部で使用する変数
    // ********************************************************************************

    private GameObject CreditPanelIns;

    // 現在開いているパネルのフォーカスを記憶
    private GameObject openPanelFocus = null;

    /// <summary>
    /// Close means no panel is open and the top buttons take input. Running means a coroutine is
    /// animating, and most entry points ignore calls then. The other values name the open panel,
    /// which decides what B closes.
    /// </summary>
    public StartManager.eUiStatus UiStatus;

    public enum eUiStatus
    {
        Close,                  // = 0
        OpenLoadPanel,          // = 1
        OpenMenuPanel,          // = 2
        OpenSideStoryPanel,     // = 3
        OpenEncyclopedia,       // = 4
        OpenSoundMode,          // = 5
        OpenChargePanel,        // = 6
        OpenChargeDetail,       // = 7
        OpenLanguagePanel,       // = 8
        OpenControllerGuidePanel,       // = 9

        /// <summary>
        /// Set directly by PushOpenCreditButton and cleared only by the B handling in Update.
        /// </summary>
        OpenCreditPanel,        // = 10

        /// <summary>
        /// A busy marker, not a panel; PushClosePanelCoroutine ignores it, so B does nothing
        /// mid-animation.
        /// </summary>
        Running                 // = 11
    }
    /// <summary>
    /// ClearGame sets this to GameClear.
    /// </summary>
    public StartManager.eRevStatus RevStatus;
    public enum eRevStatus
    {
        Close,                  // = 0
        Qinteresting,            // = 1
        QReview,                 // = 2
        QMail,                    // = 3
        GameClear,

        Language,
        UseCoin
    }

    /// <summary>
    /// Polls the controller each frame. Credits and the language panel are closed here directly,
    /// and every other state goes through PushClosePanelCoroutine.
    /// </summary>
    void Update()
    {
        // モードで分岐して選択ボタン、ガード処理
        if (UiStatus == StartManager.eUiStatus.OpenCreditPanel)
        {
            // Closing credits destroys the instance, locks move input again and sets the state to
            // OpenMenuPanel.
            if (ControllerManager.CM.GetButtonUp(B_KEY.B))
            {
                SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(1);
                Destroy(CreditPanelIns);
                CreditPanelIns = null;
                ControllerManager.CM.customInput.isMove = false;
                UiStatus = StartManager.eUiStatus.OpenMenuPanel;
            }
        }
        else if (UiStatus== StartManager.eUiStatus.OpenLanguagePanel)
        {
            // ガード処理
            if(ControllerManager.CM.GetButtonUp(B_KEY.B))
            {
                //　Bボタンを押したときの処理

                CloseLanguagePanel();
            }
        }
        else
        {
            // In Close, Running, OpenChargePanel or OpenChargeDetail the started coroutine matches
            // no branch and ends at once. The return skips the debug check for this frame.
            if (ControllerManager.CM.GetButtonUp(B_KEY.B))
            {
                //　Bボタンを押したときの処理

                StartCoroutine(PushClosePanelCoroutine());
                return;
            }


            // デバッグ
            if (Debug.isDebugBuild)
            {
                // Only in development builds: holding L and R together (held, not released) loads
                // the "Debug" scene.
                if (ControllerManager.CM.GetButton(B_KEY.L) && ControllerManager.CM.GetButton(B_KEY.R))
                {
                    Debug.Log("L+R");
                    SceneManager.LoadScene("Debug");
                }
            }
        }
    }

    /// <summary>
    /// The order matters: the language is settled before the game state and slot text are read, and
    /// CurrentState flags (ContinueMusic, SS) are read before being reset further down.
    /// </summary>
    void Start()
    {
        // Buttonスクリプトじゃないので押し替え
        MenuButton.GetComponent<Button>().onClick.RemoveAllListeners();
        // Drops any listeners set in the Inspector, so a click on MenuButton calls only
        // PushOpenMenuPanel.
        MenuButton.GetComponent<Button>().onClick.AddListener(PushOpenMenuPanel);

        // On the Chinese build the menu panel's first focus becomes ControlButton. If the saved
        // language is not CH, it is forced to CH and "Start" is reloaded with the music stopped
        // and ContinueMusic cleared. LoadScene completes on the next frame, so the rest of this
        // method still runs.
        if(DataManager.IsChinese)
        {
            ChinaMenu.SetActive(true);

            InitialButtonOnOtherMenuPanel = ControlButton;

            if (DataManager.sv.readDataOnDLC.language != Language.CH)
            {
                DataManager.sv.readDataOnDLC.language = Language.CH;
                CurrentState.ContinueMusic = false;
                SingletonMonoBehaviour<SoundManager>.Instance.StopBGM(1f, true);
                SceneManager.LoadScene("Start");
            }
        }
        else
        {
            NormalMenu.SetActive(true);
        }

        // 起動するたびにロード
        SingletonMonoBehaviour<DBManager>.Instance.ReadGameState();
        // Cleared so that PushStartGame's double-call guard lets the first press through.
        CurrentState.IsNewGame = false;

        // For CH the three title texts are rewritten and the ChCounsel object is shown; otherwise
        // the image under Button4 is hidden.
        if (DataManager.sv.readDataOnDLC.language == Language.CH)
        {
            SetLocalizeTextOnTitle();

            MainUI.transform.Find("ChCounsel").gameObject.SetActive(true);
        }
        else
        {
            MainUI.transform.Find("TopButtonObj2/Button4/Image").gameObject.SetActive(false);
        }

        // 音の処理
        if (!CurrentState.ContinueMusic)
        {
            // Sound is reinitialised only when the previous scene did not ask for its music to
            // continue.
            SingletonMonoBehaviour<SoundManager>.Instance.InitializeSoundManager(0);
        }
        // LoadSaveSlotTextData fills the CurrentState slot arrays that UpdateSaveSlotText reads
        // next, so the two calls must keep this order.
        SingletonMonoBehaviour<DBManager>.Instance.LoadSaveSlotTextData();
        UpdateSaveSlotText();

        if (CurrentState.GameClear)
        {
            // Once the game is cleared, CompletePackB runs on every start until PackB is set.
            if (!DataManager.sv.readDataOnDLC.PackB) SingletonMonoBehaviour<ChargeManger>.Instance.CompletePackB();
            SideStoryObj.SetActive(true);
            SideStoryLine.SetActive(true);
        }

        // 音の処理
        // オープニングから帰ってきた時
        if (!CurrentState.ContinueMusic)
        {
            // The title BGM restarts only when ContinueMusic is false.
            SingletonMonoBehaviour<SoundManager>.Instance.StartBGM(3, 0f, true);
        }

        // ContinueMusic is consumed here, so it affects only one Start.
        CurrentState.ContinueMusic = false;

        // 総集編から帰ったらSSパネルを再生
        if (CurrentState.SS) { SideStoryPanelOnStart(); }

        // 初期化
        ControllerManager.CM.customInput.isMove = false;

        // はじめに起動した時
        if (CurrentState.FirstTimeStart)
        {
            // Both branches give the same focus rule; they differ only in that a non-first launch
            // plays the "FadeOut_Black2" trigger.
            Debug.Log("初回起動！");

            // 総集編から帰ったらフォーカス移動を行わない
            if (!CurrentState.SS)
            {
                // After a side-story return, focus is set by SideStoryPanelOnStartCoroutine
                // instead.
                EventSystem.current.SetSelectedGameObject(InitialButtonOnTopButton);
            }
        }
        else
        {
            stagingObj.SetTrigger("FadeOut_Black2");

            // 総集編から帰ったらフォーカス移動を行わない
            if (!CurrentState.SS)
            {
                EventSystem.current.SetSelectedGameObject(InitialButtonOnTopButton);
            }
        }

        // Reset here so the side-story restore happens only on the first Start after returning.
        CurrentState.SS = false;

        SteamAchieveUtils.Setup();
    }

    // ********************************************************************************
    // コールバックを呼ばれたことを検知するだけ
    // ********************************************************************************

    // ゲームを開始するときの処理（最初から開始の時だけ）
    public void PushStartGame()
    {
        // 2重コール回避用のフラグチェック
        if (CurrentState.IsNewGame || UiStatus == StartManager.eUiStatus.Running) return;

        // コルーチン起動中フラグを在り状態にセット
        UiStatus = StartManager.eUiStatus.Running;

        // IsNewGame both marks this as a new game and blocks repeat presses through the guard
        // above. SSChapter goes back to 0.
        CurrentState.IsNewGame = true;
        CurrentState.SSChapter = 0;

        SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(3);
        // Passing 0 makes MoveSceneCoroutine write 0 into LastGameSection, so play starts from
        // section 0.
        StartCoroutine(MoveSceneCoroutine(0));
    }

    /// <summary>
    /// With the default i of -1 (used by PushLoadGame) the saved LastGameSection is kept. It fades
    /// out the BGM over 1 s, triggers the black fade, waits 2.5 s and then loads "Main". UiStatus
    /// stays Running until the scene changes.
    /// </summary>
    IEnumerator MoveSceneCoroutine(int i = -1)
    {
        Debug.Log("☆MoveSceneCoroutine " + i);

        SingletonMonoBehaviour<SoundManager>.Instance.StopBGM(1f, true);

        stagingObj.SetTrigger("FadeOut_Black");
        // 2.5秒ほど待ってもらう
        yield return new WaitForSeconds(2.5f);

        // i != -1の時は開始セクションを指定
        if (i != -1)
        {
            // The section number is written verbatim, for example PushEPSSGame(9900) stores 9900.
            DataManager.sv.readData.LastGameSection = i;
        }

        // イベント画面へ
        AsyncOperation async = SceneManager.LoadSceneAsync("Main");
        yield return async;
    }

    /// <summary>
    /// Acts only from Close. The focused top button is saved in openPanelFocus so MenuPanelClose
    /// can return focus to it.
    /// </summary>
    public void PushOpenLoadPanel()
    {
        // コルーチン起動中は停止
        if (UiStatus == StartManager.eUiStatus.Running) return;

        // コルーチン起動中は停止
        if (UiStatus == StartManager.eUiStatus.Close)
        {
            openPanelFocus = EventSystem.current.currentSelectedGameObject;

            SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(2);
            StartCoroutine(PushOpenLoadPanelCoroutine());
        }
    }


    /// <summary>
    /// Start activates exactly one of these two, chosen by DataManager.IsChinese.
    /// </summary>
    [SerializeField] private GameObject NormalMenu;
    [SerializeField] private GameObject ChinaMenu;
    /// <summary>
    /// Becomes InitialButtonOnOtherMenuPanel on the Chinese build.
    /// </summary>
    [SerializeField] private GameObject ControlButton;

    /// <summary>
    /// The interactable flags on these groups are switched so that only the panel in front takes
    /// input.
    /// </summary>
    public CanvasGroup TopButtonGroup;
    public CanvasGroup SaveDataPanelGroup;
    public CanvasGroup OtherMenuPanelGroup ;
    public CanvasGroup SideStoryPanelGroup ;

    /// <summary>
    /// Focus target at start-up, after the first-launch controller guide closes, and the fallback
    /// when MenuPanelClose has no saved focus.
    /// </summary>
    public GameObject InitialButtonOnTopButton;
    public GameObject SideStoryButton;
    public GameObject MenuButton;
    public GameObject InitialButtonOnSaveDataPanel;
    /// <summary>
    /// Start may replace this with ControlButton; used when the menu opens and when the language
    /// panel closes.
    /// </summary>
    public GameObject InitialButtonOnOtherMenuPanel;
    public GameObject InitialButtonOnLanguagePanel;
    public GameObject InitialButtonOnSoundMode;

    public GameObject SoundModeButtonObject;

    /// <summary>
    /// Re-checks Close because this public coroutine can also be started on its own. It sets
    /// Running, moves input from the top group to the save panel, and waits 0.41 s before moving
    /// focus.
    /// </summary>
    public IEnumerator PushOpenLoadPanelCoroutine()
    {
        if (UiStatus == StartManager.eUiStatus.Close)
        {
            // コルーチン起動中フラグを在り状態にセット
            UiStatus = StartManager.eUiStatus.Running;

            TopButtonGroup.interactable = false;
            SaveDataPanelGroup.interactable = true ;
            MainUI.GetComponent<Animator>().SetBool("openLoadPanel", true);
            yield return new WaitForSeconds(0.41f); // ちょっと遅らしてフォーカスを移動する

            EventSystem.current.SetSelectedGameObject(InitialButtonOnSaveDataPanel);

            // コルーチン起動中フラグを折り状態にセット
            UiStatus = StartManager.eUiStatus.OpenLoadPanel;
        }
    }

    /// <summary>
    /// Same pattern as PushOpenLoadPanel: only from Close, with the current focus saved for
    /// MenuPanelClose.
    /// </summary>
    public void PushOpenMenuPanel()
    {
        // コルーチン起動中は停止
        Debug.Log("PushOpenMenuPanel");
        if (UiStatus == StartManager.eUiStatus.Running) return;

        if (UiStatus == StartManager.eUiStatus.Close)
        {
            openPanelFocus = EventSystem.current.currentSelectedGameObject;

            SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(2);
            StartCoroutine(PushOpenMenuPanelCoroutine());
        }
    }

    /// <summary>
    /// The animation starts before the interactable swap here, and focus moves after 0.41 s.
    /// </summary>
    public IEnumerator PushOpenMenuPanelCoroutine()
    {
        if (UiStatus == StartManager.eUiStatus.Close)
        {
            // コルーチン起動中フラグを在り状態にセット
            UiStatus = StartManager.eUiStatus.Running;
            MainUI.GetComponent<Animator>().SetBool("openMenuPanel", true);

            TopButtonGroup.interactable = false;
            OtherMenuPanelGroup.interactable = true;
            yield return new WaitForSeconds(0.41f); // ちょっと遅らしてフォーカスを移動する
            EventSystem.current.SetSelectedGameObject(InitialButtonOnOtherMenuPanel);

            // コルーチン起動中フラグを折り状態にセット
            UiStatus = StartManager.eUiStatus.OpenMenuPanel;
        }
    }

    /// <summary>
    /// No focus is saved here, because SidePanelClose always returns focus to SideStoryButton.
    /// </summary>
    public void PushOpenSideStoryPanel()
    {
        // コルーチン起動中は停止
        if (UiStatus == StartManager.eUiStatus.Running) return;

        if (UiStatus == StartManager.eUiStatus.Close)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(2);
            StartCoroutine(PushOpenSideStoryPanelCoroutine());
        }
    }

    /// <summary>
    /// Waits 2.0 s before allowing input; this coroutine does not move focus.
    /// </summary>
    public IEnumerator PushOpenSideStoryPanelCoroutine()
    {
        if (UiStatus == StartManager.eUiStatus.Close)
        {
            // コルーチン起動中フラグを在り状態にセット
            UiStatus = StartManager.eUiStatus.Running;

            MainUI.GetComponent<Animator>().SetBool("OpenSideStoryPanel", true);
            yield return new WaitForSeconds(2.0f); // ちょっと遅らしてフォーカスを移動する

            // コルーチン起動中フラグを折り状態にセット
            UiStatus = StartManager.eUiStatus.OpenSideStoryPanel;
        }
    }

    /// <summary>
    /// Acts only while the side-story panel is open. i is passed on to MoveSceneCoroutine as the
    /// starting section and also picks the chapter below.
    /// </summary>
    public void PushEPSSGame(int i = 0)
    {
        if (UiStatus != StartManager.eUiStatus.OpenSideStoryPanel) return;

        Debug.Log("☆PushEPSSGame " + i);

        // 前提条件
        CurrentState.IsNewGame = true;
        // SS makes the next Start reopen this panel. The Content's x position is stored in local
        // and anchored form for SideStoryPanelOnStart to write back.
        CurrentState.SS = true;
        CurrentState.SSPanelX1 = SideStoryPanel.transform.Find("ScrollViewUnder/Viewport/Content").GetComponent<RectTransform>().localPosition.x;
        CurrentState.SSPanelX2 = SideStoryPanel.transform.Find("ScrollViewUnder/Viewport/Content").GetComponent<RectTransform>().localPosition.x;

        CurrentState.SSPanelXX1 = SideStoryPanel.transform.Find("ScrollViewUnder/Viewport/Content").GetComponent<RectTransform>().anchoredPosition.x;
        CurrentState.SSPanelXX2 = SideStoryPanel.transform.Find("ScrollViewUnder/Viewport/Content").GetComponent<RectTransform>().anchoredPosition.x;

        // どのパネルからの押下かを記録
        var DLCItem = EventSystem.current.currentSelectedGameObject.GetComponent<DLCItem>();

        // The selected item holds either a DLCItem (EpisodeNo) or a DLCItemAlpha (CurrentEP). The
        // number later selects the child "Element" + n for refocusing.
        if (DLCItem != null)
        {
            CurrentState.SelectedPanelNo = DLCItem.EpisodeNo;
        }
        else
        {
            CurrentState.SelectedPanelNo = EventSystem.current.currentSelectedGameObject.GetComponent<DLCItemAlpha>().CurrentEP;
        }


        // コルーチン起動中フラグを在り状態にセット
        UiStatus = StartManager.eUiStatus.Running;

        SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(1);

        // 総集編パネル開放 9900-10000(10099) or 10000-10100(10199)
        if (i < 10600)
        {
            // Integer division picks the entry, for example i = 10100 gives (10100 - 9900) / 100 =
            // 2, so DLC1[2] is set to 2 and SSChapter is 2. Values from 10600 up use base 10000,
            // so i = 10650 gives 6.
            DataManager.sv.readDataOnDLC.DLC1[ (i - 9900 ) / 100] = 2;
            CurrentState.SSChapter = (i - 9900 ) / 100;
        }
        else
        {
            DataManager.sv.readDataOnDLC.DLC1[( i - 10000 ) / 100] = 2;
            CurrentState.SSChapter = (i - 10000 ) / 100;
        }

        SteamAchieveUtils.OnReadDLC();

        // 純粋な処理
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            // The selected object's name goes to ControllerManager.lastObjName, and notOpen is set
            // only when that object carries a DLCItemAlpha.
            var obj = EventSystem.current.currentSelectedGameObject;

            if(obj.GetComponent<DLCItemAlpha>() !=  null)
            {
                ControllerManager.CM.notOpen = true;
            }          

            ControllerManager.CM.lastObjName = obj.name;
        }
        else
        {
            Debug.Log("PushEPSSGame " + i + " フォーカスが無い！ ");
        }

        // シーン切り替えのコルーチンスタート
        StartCoroutine(MoveSceneCoroutine(i));


    }

    /// <summary>
    /// Called from Start after a side-story run. The trigger and bool jump the panel straight to
    /// its open pose, and UiStatus is set without passing through Running.
    /// </summary>
    private void SideStoryPanelOnStart()
    {
        SideStoryPanel.SetActive(true);

        // エピソードセレクトパネルを開いた状態からスタート
        MainUI.GetComponent<Animator>().SetTrigger("SideStoryPanelOnStart");
        MainUI.GetComponent<Animator>().SetBool("OpenSideStoryPanel", true);

        // コルーチン起動中フラグを折り状態にセット
        UiStatus = StartManager.eUiStatus.OpenSideStoryPanel;

        // 横位置記録
        SideStoryPanel.transform.Find("ScrollViewUnder/Viewport/Content").GetComponent<RectTransform>().localPosition = new Vector3(CurrentState.SSPanelX1, 0, 0);
        // The x values go back into both localPosition and anchoredPosition; y is forced to 0.
        SideStoryPanel.transform.Find("ScrollViewUnder/Viewport/Content").GetComponent<RectTransform>().localPosition = new Vector3(CurrentState.SSPanelX2, 0, 0);

        // 縦位置記録
        SideStoryPanel.transform.Find("ScrollViewUnder/Viewport/Content").GetComponent<RectTransform>().anchoredPosition = new Vector2(CurrentState.SSPanelXX1, 0);
        SideStoryPanel.transform.Find("ScrollViewUnder/Viewport/Content").GetComponent<RectTransform>().anchoredPosition = new Vector2(CurrentState.SSPanelXX2, 0);

        // The coroutine repeats the position write on later frames and then sets focus.
        StartCoroutine(SideStoryPanelOnStartCoroutine());
    }

    /// <summary>
    /// Writes the saved localPosition x again at the end of each of the next five frames, then
    /// focuses the child "Element" + SelectedPanelNo. That child must exist under Content.
    /// </summary>
    private IEnumerator SideStoryPanelOnStartCoroutine()
    {
        // ちょっと待ってから
        // 横位置記録
        for (int i = 0; i < 5; i++)
        {
            yield return null;

            SideStoryPanel.transform.Find("ScrollViewUnder/Viewport/Content").GetComponent<RectTransform>().localPosition = new Vector3(CurrentState.SSPanelX1, 0, 0);
            SideStoryPanel.transform.Find("ScrollViewUnder/Viewport/Content").GetComponent<RectTransform>().localPosition = new Vector3(CurrentState.SSPanelX2, 0, 0);
        }

        // 該当パネルにフォーカスが移る
        var elemStr = "Element" + CurrentState.SelectedPanelNo;
        GameObject lastButton = SideStoryPanel.transform.Find("ScrollViewUnder/Viewport/Content/" + elemStr).gameObject;
        EventSystem.current.SetSelectedGameObject(lastButton);
    }

    /// <summary>
    /// No state check is made beyond Running; the coroutine itself accepts only Close or
    /// OpenMenuPanel.
    /// </summary>
    public void PushOpenControllerGuide()
    {
        if (UiStatus == StartManager.eUiStatus.Running) return;

        SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(2);
        StartCoroutine(PushOpenControllerGuideCoroutine());
    }

    public IEnumerator PushOpenControllerGuideCoroutine()
    {
        if (UiStatus == StartManager.eUiStatus.Close || UiStatus == StartManager.eUiStatus.OpenMenuPanel)
        {
            // On the first launch, input stays locked for 1 s before the guide opens.
            if (CurrentState.FirstTimeStart == true)
            { 
                // 初期起動時は移動入力禁止
                yield return new WaitForSeconds(1.0f);
            }

            // 移動入力の解禁
            ControllerManager.CM.customInput.isMove = true;

            // コルーチン起動中フラグを在り状態にセット
            UiStatus = StartManager.eUiStatus.Running;
            // Move input is unlocked while the guide is open, and the state becomes
            // OpenControllerGuidePanel after 0.5 s.
            MainUI.GetComponent<Animator>().SetBool("OpenControllerGuide", true);
            yield return new WaitForSeconds(0.5f);

            // コルーチン起動中フラグを折り状態にセット
            UiStatus = StartManager.eUiStatus.OpenControllerGuidePanel;
        }
    }

    /// <summary>
    /// Opens only from the side-story panel; the encyclopedia closes back to OpenSideStoryPanel.
    /// </summary>
    public void PushOpenEncyclopedia()
    {
        if (UiStatus == StartManager.eUiStatus.Running) return;

        if (UiStatus == StartManager.eUiStatus.OpenSideStoryPanel)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(2);
            StartCoroutine(PushOpenEncyclopediaCoroutine());
        }
    }

    public IEnumerator PushOpenEncyclopediaCoroutine()
    {
        if (UiStatus == StartManager.eUiStatus.OpenSideStoryPanel)
        {
            // 移動入力の解禁
            ControllerManager.CM.customInput.isMove = true;

            // コルーチン起動中フラグを在り状態にセット
            UiStatus = StartManager.eUiStatus.Running;

            MainUI.GetComponent<Animator>().SetBool("OpenEncyclopedia", true);
            yield return new WaitForSeconds(0.35f);

            // コルーチン起動中フラグを折り状態にセット
            UiStatus = StartManager.eUiStatus.OpenEncyclopedia;
        }
    }


    /// <summary>
    /// The side-story group is made non-interactable before the coroutine starts;
    /// PushClosePanelCoroutine turns it back on when sound mode closes.
    /// </summary>
    public void PushOpenSoundMode()
    {
        // 押したらSE再生、音楽モードパネルが開くまで操作禁止
        if (UiStatus == StartManager.eUiStatus.Running) return;

        if (UiStatus == StartManager.eUiStatus.OpenSideStoryPanel)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(2);
            SideStoryPanelGroup.interactable = false;
            StartCoroutine(PushOpenSoundModeCoroutine());
        }
    }

    /// <summary>
    /// Waits 0.35 s, moves focus to InitialButtonOnSoundMode, then sets the state to OpenSoundMode.
    /// </summary>
    public IEnumerator PushOpenSoundModeCoroutine()
    {
        if (UiStatus == StartManager.eUiStatus.OpenSideStoryPanel)
        {
            // コルーチン起動中フラグを在り状態にセット
            UiStatus = StartManager.eUiStatus.Running;

            MainUI.GetComponent<Animator>().SetBool("OpenSoundMode", true);
            yield return new WaitForSeconds(0.35f); // ちょっと遅らしてフォーカスを移動する

            EventSystem.current.SetSelectedGameObject(InitialButtonOnSoundMode);

            // コルーチン起動中フラグを折り状態にセット
            UiStatus = StartManager.eUiStatus.OpenSoundMode;
        }
    }

    /// <summary>
    /// i is a 1-based track number: i = 1 reads index 0 of the artist, title and license-number
    /// arrays. The license number then indexes BGM_LICENSE_STRING. No UiStatus check is made.
    /// </summary>
    public void SoundModeButton(int i)
    {
        // アーティスト名
        MainUI.transform.Find("MusicPanel/Body/Artist/Text2").GetComponent<Text>().text = ConstUtil.BGM.BGM_ARTIST[i - 1];
        // BGM名
        MainUI.transform.Find("MusicPanel/Body/Title/Text2").GetComponent<Text>().text= ConstUtil.BGM.BGM_TITLE[i - 1];

        // ライセンス
        var licNo = ConstUtil.BGM.BGM_LICENSE_INT[i - 1];
        MainUI.transform.Find("MusicPanel/Body/License/Text").GetComponent<Text>().text= ConstUtil.BGM.BGM_LICENSE_STRING[licNo];

        // The current BGM stops with no fade before track i starts.
        SingletonMonoBehaviour<SoundManager>.Instance.StopBGM(0f, false);
        SingletonMonoBehaviour<SoundManager>.Instance.StartBGM(i, 0f, false);
    }

    /// <summary>
    /// Picks the close routine from UiStatus; states without a branch make B do nothing.
    /// </summary>
    public IEnumerator PushClosePanelCoroutine()
    {
        if (UiStatus == StartManager.eUiStatus.OpenLoadPanel)
        {
            // Load and menu panels share MenuPanelClose, which restores the focus saved when they
            // opened.
            StartCoroutine(MenuPanelClose("openLoadPanel", SaveDataPanelGroup));
        }
        else if (UiStatus == StartManager.eUiStatus.OpenMenuPanel)
        {
            StartCoroutine(MenuPanelClose("openMenuPanel", OtherMenuPanelGroup));
        }
        else if (UiStatus == StartManager.eUiStatus.OpenControllerGuidePanel)
        {
            // Move input is unlocked for the 1 s close animation, after one end-of-frame wait, and
            // locked again afterwards.
            SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(1);
            UiStatus = StartManager.eUiStatus.Running;
            yield return new WaitForEndOfFrame();
            ControllerManager.CM.customInput.isMove = true;
            MainUI.GetComponent<Animator>().SetBool("OpenControllerGuide", false);
            yield return new WaitForSeconds(1.0f);
            ControllerManager.CM.customInput.isMove = false;

            // On the first launch the guide was opened from the top screen, so the state returns
            // to Close, WriteGameState(3, 0) is called and focus goes to the top button. Otherwise
            // the state returns to the menu panel.
            if (CurrentState.FirstTimeStart == true)
            {
                // 最初にコントローラーガイドを開いたかどうか
                UiStatus = StartManager.eUiStatus.Close;

                // とりあえず初回の時はガイドが戦績後に被らないようにセーブ処理を呼んでおく
                SingletonMonoBehaviour<DBManager>.Instance.WriteGameState(3, 0);

                EventSystem.current.SetSelectedGameObject(InitialButtonOnTopButton);
            }
            else
            {
                // No focus is set on this path.
                UiStatus = StartManager.eUiStatus.OpenMenuPanel;
            }
        }
        else if (UiStatus == StartManager.eUiStatus.OpenSideStoryPanel)
        {
            // The side-story panel takes 1.7 s to close and returns to Close with focus on
            // SideStoryButton.
            StartCoroutine(SidePanelClose("OpenSideStoryPanel", 1.7f, StartManager.eUiStatus.Close, SideStoryButton));
        }else if(UiStatus == StartManager.eUiStatus.OpenSoundMode)
        {
            // The side-story group becomes interactable again at once, before the 0.35 s close
            // wait ends.
            StartCoroutine(SidePanelClose("OpenSoundMode", 0.35f, StartManager.eUiStatus.OpenSideStoryPanel, SoundModeButtonObject));

            SideStoryPanelGroup.interactable = true;
        }
        else if(UiStatus == StartManager.eUiStatus.OpenEncyclopedia)
        {
            // No focus is returned here, and move input is locked immediately.
            StartCoroutine(SidePanelClose("OpenEncyclopedia", 0.35f, StartManager.eUiStatus.OpenSideStoryPanel, null));

            ControllerManager.CM.customInput.isMove = false;
        }
    }

    /// <summary>
    /// Shared close routine: it plays SE 1, clears the Animator bool, holds Running for waitTime
    /// seconds, sets the given state, and moves focus only when returnFocus is not null.
    /// </summary>
    IEnumerator SidePanelClose(string panelAnimeNm, float waitTime, StartManager.eUiStatus uiStatus, GameObject returnFocus)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(1);
        UiStatus = StartManager.eUiStatus.Running;
        MainUI.GetComponent<Animator>().SetBool(panelAnimeNm, false);

        yield return new WaitForSeconds(waitTime);
        UiStatus = uiStatus;

        if(returnFocus != null)
        {
            EventSystem.current.SetSelectedGameObject(returnFocus);
        }
    }

    /// <summary>
    /// Unlocks move input during the 0.41 s close animation, then returns to Close with the top
    /// buttons interactable. openPanelFocus is consumed here, and InitialButtonOnTopButton is the
    /// fallback.
    /// </summary>
    IEnumerator MenuPanelClose(string panelAnimeNm, CanvasGroup panelCanvas)
    {
        // 移動入力の解禁
        ControllerManager.CM.customInput.isMove = true;
        SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(2);
        UiStatus = StartManager.eUiStatus.Running;
        MainUI.GetComponent<Animator>().SetBool(panelAnimeNm, false);

        panelCanvas.interactable = false;

        yield return new WaitForSeconds(0.41f);
        UiStatus = StartManager.eUiStatus.Close;
        TopButtonGroup.interactable = true;

        // 最後にセットされたフォーカス位置戻す
        if(openPanelFocus != null)
        {
            EventSystem.current.SetSelectedGameObject(openPanelFocus);
            openPanelFocus = null;
        }
        else
        {
            // Logs an error when no saved focus exists and focuses the top button instead.
            Debug.LogError("元に戻すフォーカス位置がない、PGを見直して下さい。（仮にStartボタンに戻しておく）");
            EventSystem.current.SetSelectedGameObject(InitialButtonOnTopButton);
        }

        // 移動入力の封印
        ControllerManager.CM.customInput.isMove = false;
    }

    public void PushLoadGame(int i)
    {
        // An unused slot is ignored before the Running check, so it never plays a sound or changes
        // state.
        if (!CurrentState.SaveSlotUse[i]) return;

        // 2重コール回避用のフラグチェック
        if (UiStatus == StartManager.eUiStatus.Running) return;

        CurrentState.IsNewGame = false;

        // コルーチン起動中フラグを在り状態にセット
        UiStatus = StartManager.eUiStatus.Running;

        SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(1);

        // 通常配券に切り替え
        SingletonMonoBehaviour<DBManager>.Instance.ReadAndCopySaveData(i);

        // Both DBManager reads run before the scene change; MoveSceneCoroutine() with its default
        // -1 keeps the loaded LastGameSection.
        SingletonMonoBehaviour<DBManager>.Instance.ReadSaveSlotData(i);

        StartCoroutine(MoveSceneCoroutine());
    }

    /// <summary>
    /// Covers exactly eight slots. A used slot shows its stored title and date. An empty one shows
    /// its LocalizeTextCom string if it has one, and its title text's anchorMin moves to (0.1,
    /// 0.1).
    /// </summary>
    private void UpdateSaveSlotText()
    {
        for (int i = 0; i < 8; i++)
        {
            var slot = SavePanelSlotTitle[i];

            if (CurrentState.SaveSlotUse[i])
            {
                slot.text = CurrentState.SaveSlotTitle[i];
                SavePanelSlotDate[i].text = CurrentState.SaveSlotDate[i];
            }
            else
            {
                // ローカライズダイアログがあれば文字列を差し替えるによる対応
                var localizeText = slot.GetComponent<LocalizeTextCom>();

                if (localizeText != null)
                {
                    slot.text = localizeText.GetLocalizeString();
                }

                // テキスト位置をスロット全体に配置
                slot.GetComponent<RectTransform>().anchorMin = new Vector2(0.1f, 0.1f);
            }
        }
    }

    /// <summary>
    /// Only sets RevStatus after the Running guard; it does not start ClearGameCoroutine.
    /// </summary>
    public void ClearGame()
    {
        // 2重コール回避用のフラグチェック
        if (UiStatus == StartManager.eUiStatus.Running) return;

        SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(1);
        RevStatus = StartManager.eRevStatus.GameClear;
    }

    /// <summary>
    /// Checks only for Running, so it also opens from Close; closing always returns to the menu
    /// state.
    /// </summary>
    public void OpenLanguagePanel()
    {
        // 2重コール回避用のフラグチェック
        if (UiStatus == StartManager.eUiStatus.Running) return;

        SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(1);
        StartCoroutine(OpenLanguagePanelCoroutine());
    }

    public IEnumerator OpenLanguagePanelCoroutine()
    {
        UiStatus = StartManager.eUiStatus.Running;

        // The panel object is activated before its Animator bool is set. The state and focus
        // change after 0.2 s.
        MainUI.transform.Find("LanguagePanel").gameObject.SetActive(true);
        MainUI.GetComponent<Animator>().SetBool("OpenLanguagePanel", true);

        yield return new WaitForSeconds(0.2f);

        UiStatus = StartManager.eUiStatus.OpenLanguagePanel;

        EventSystem.current.SetSelectedGameObject(InitialButtonOnLanguagePanel);
    }

    /// <summary>
    /// Called by Update when B is released in OpenLanguagePanel. It makes no state check of its
    /// own.
    /// </summary>
    public void CloseLanguagePanel()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(1);
        StartCoroutine(CloseLanguagePanelCoroutine());
    }

    public IEnumerator CloseLanguagePanelCoroutine()
    {
        UiStatus = StartManager.eUiStatus.Running;

        ControllerManager.CM.customInput.isMove = true;
        MainUI.GetComponent<Animator>().SetBool("OpenLanguagePanel", false);

        yield return new WaitForSeconds(0.2f);

        ControllerManager.CM.customInput.isMove = false;

        // The panel is deactivated only after the 0.2 s close animation, and the state is then set
        // to OpenMenuPanel with the menu's first button focused.
        MainUI.transform.Find("LanguagePanel").gameObject.SetActive(false);

        EventSystem.current.SetSelectedGameObject(InitialButtonOnOtherMenuPanel);
        UiStatus = StartManager.eUiStatus.OpenMenuPanel;
    }

    /// <summary>
    /// Same fade and 2.5 s wait as MoveSceneCoroutine, but it reloads "Start" instead of "Main".
    /// </summary>
    public IEnumerator ClearGameCoroutine()
    {
        UiStatus = StartManager.eUiStatus.Running;

        SingletonMonoBehaviour<SoundManager>.Instance.StopBGM(1f, true);

        stagingObj.SetTrigger("FadeOut_Black");
        // 2.5秒ほど待ってもらう
        yield return new WaitForSeconds(2.5f);

        // スタートシーン再読み込み
        AsyncOperation async = SceneManager.LoadSceneAsync("Start");
        async.allowSceneActivation = true;
        yield return async;

        // 移動入力の封印
        ControllerManager.CM.customInput.isMove = false;
    }

    /// <summary>
    /// 0 puts the background canvas in front (order 2), 1 puts it back to 0, and any other value
    /// changes nothing.
    /// </summary>
    public void HideAndViewUibutton(int i)
    {
        if (i == 0) BackImageCanvas.sortingOrder = 2;   // 戦績を見ているときは前面に出す     
        if (i == 1)  BackImageCanvas.sortingOrder = 0;  // スタート画面に戻ったら戻す
    }

    /// <summary>
    /// Has no Running guard. The state is set first so that Update handles B for the credits. Move
    /// input stays unlocked until the credits close.
    /// </summary>
    public void PushOpenCreditButton()
    {
        Debug.Log("PushOpenCreditButton");

        UiStatus = StartManager.eUiStatus.OpenCreditPanel;
        ControllerManager.CM.customInput.isMove = true;

        SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(1);

        // worldPositionStays is false, so the prefab keeps its own local layout under MainUI's
        // parent.
        CreditPanelIns = Instantiate(CreditPanelPref, MainUI.transform.parent.transform, false);
        CreditPanelIns.GetComponent<CreditPanel>().NormalViewing();
    }

    public void PushQuitButton()
    {
        // ゲーム終了
        UnityEngine.Application.Quit();
    }


    /// <summary>
    /// Completes after waitTime seconds without doing anything else.
    /// </summary>
    private IEnumerator IdleForNextTouchEvent(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
    }

    /// <summary>
    /// Called from Start when the language is CH. It overwrites three title button texts with CH
    /// strings from the localize table.
    /// </summary>
    private void SetLocalizeTextOnTitle()
    {
        MainUI.transform.Find("TopButtonObj/Button1/Text1").GetComponent<Text>().text = NonDestoryManager.Instance.localize_text.GetParam(210).GetText(Language.CH);
        MainUI.transform.Find("TopButtonObj/Button2/Text2").GetComponent<Text>().text = NonDestoryManager.Instance.localize_text.GetParam(211).GetText(Language.CH);
        MainUI.transform.Find("TopButtonObj2/Button4/Text4").GetComponent<Text>().text = NonDestoryManager.Instance.localize_text.GetParam(209).GetText(Language.CH);
    }
}
