/*
 * Drives the in-game menu layer of the main scene. At start it seeds the resume fields of
 * DataManager.sv.readData with debug or new-game values. It then initialises the talk panels,
 * events, map and player, and runs the opening event. Afterwards it works as a small state machine
 * over UiStatus, CheckStatus, SelectFloorPanelStatus and TitleCallStatus, which gate the button
 * handlers. Each Push entry point checks these and the event state, then starts a coroutine that
 * marks Running, drives Animator parameters, waits a fixed time and settles the new status. The
 * confirmation panel runs whatever PushOKButtonCallback the opening routine installed, and the
 * return-to-title flow chains the confirmation panel, the save panel and
 * PushCancelOnSavePanelCallback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UtilManager : SingletonMonoBehaviour<UtilManager>
{
    /// <summary>
    /// When set, Start overwrites the resume fields with the debug_* values below and initialises
    /// the sound manager here. StartMainGame then always rebuilds the event tables and runs the
    /// map's entry event.
    /// </summary>
    public bool debug_mode;         

    /// <summary>
    /// Map id and grid cell copied into LastMapId and LastGridPositionX/Y in debug mode;
    /// StartMainGame loads that map and places the player there.
    /// </summary>
    public int debug_map_id = 101;

    public int debug_map_x = 2;

    public int debug_map_y = 2;

    /// <summary>
    /// Copied to LastMusic in debug mode; -1 leaves BGM unstarted because StartMainGame only calls
    /// StartBGM when LastMusic is not -1.
    /// </summary>
    public int debug_music = -1;

    /// <summary>
    /// Clears currentEvents and currentMapObjs at start even when a save is continued; the table
    /// rebuild in StartMainGame is gated on debug_mode or a new game, not on this flag.
    /// </summary>
    public bool refresh_DB;         

    public bool show_grid;          

    public bool hide_map_image;

    public int debug_game_section; 

    /// <summary>
    /// Copied to LastShape in debug mode; any non-zero value makes StartMainGame call
    /// Player.ChangeImage with it.
    /// </summary>
    public int debug_player_image;

    /// <summary>
    /// Written into readDataOnDLC.language in debug mode, which in turn decides whether Start shows
    /// the CH slide text.
    /// </summary>
    public Language debug_mode_lng;

    /// <summary>
    /// Its Animator receives the bools openMenu, openSavePanel, openLoadPanel and titleCall and the
    /// triggers loadTosave and saveToload from the menu coroutines.
    /// </summary>
    public GameObject UIOpenPanel;

    public GameObject BackColorImage_UIOpenPanel;

    public GameObject CheckPanel;

    public Text CheckPanelText;

    public GameObject CheckPanel2;

    public GameObject CheckPanel2_BackColorImage;

    public GameObject BackColorImage_CheckPanel;

    public GameObject SavePanelText;

    public GameObject LoadPanelText;

    public GameObject SlidePanelText;

    /// <summary>
    /// Shown instead of SlidePanelText when the language is CH; Start keeps exactly one of the two
    /// active.
    /// </summary>
    public GameObject SlidePanelTextForCH;

    public GameObject BackColorImage_TitleCall;

    /// <summary>
    /// Indexed by slot number; UpdateSaveSlotText reads entries 0 to 7 of this array and of
    /// SavePanelSlotDate, so both need at least eight elements.
    /// </summary>
    public Text[] SavePanelSlotTitle;

    public Text[] SavePanelSlotDate;

    public Animator MenuBackGroundCanvas;

    /// <summary>
    /// Made interactable only while the save or load panel is open or during the title-call flow.
    /// Its child Buttons become savePanelButtons.
    /// </summary>
    public CanvasGroup SaveDataPanelGroup;

    public CanvasGroup CheckPanelGroup;

    /// <summary>
    /// These four objects receive EventSystem focus when their panel finishes opening, so keyboard
    /// or pad input has a starting point.
    /// </summary>
    public GameObject InitialButtonGameObjectOnUiPanelSlide;

    public GameObject InitialButtonGameObjectOnSaveDataPanel;

    public GameObject InitialButtonGameObjectOnCheckPanel;

    public GameObject InitialButtonGameObjectOnSelectFloor;

    /// <summary>
    /// Button component of InitialButtonGameObjectOnUiPanelSlide. Its left navigation points at the
    /// first save slot while the save or load panel is open, and is cleared when the menu opens.
    /// </summary>
    private Button InitialButtonOnUiPanel;

    /// <summary>
    /// Running marks a transition coroutine in progress; every menu entry point returns early while
    /// it holds.
    /// </summary>
    public UtilManager.eUiStatus UiStatus;

    /// <summary>
    /// Start replaces this array with the Buttons found under SaveDataPanelGroup, so its length
    /// follows the hierarchy rather than the eight allocated here.
    /// </summary>
    Button[] savePanelButtons = new Button[8];

    public Animator SelectFloorPanel;

    /// <summary>
    /// LeftOpen or RightOpen decides which list of map ids PushSelectFloorPanel uses; Close makes
    /// it ignore presses.
    /// </summary>
    public UtilManager.eSelectFloorPanelStatus SelectFloorPanelStatus;

    /// <summary>
    /// Running blocks PushOKButton and PushCheckUI until the confirmation panel's open or close
    /// animation wait is over.
    /// </summary>
    public UtilManager.eCheckStatus CheckStatus;

    /// <summary>
    /// Select while the return-to-title question is shown, TitleCall after it is accepted, Normal
    /// otherwise. Non-Normal values let the confirmation buttons work during events.
    /// </summary>
    public UtilManager.eTitleCallStatus TitleCallStatus;

    public Animator OverallFadeOutImage;

    /// <summary>
    /// Menu layers: Close, then OpenSlidePanel, then OpenSavePanel or OpenLoadPanel, with Running
    /// set during each transition.
    /// </summary>
    public enum eUiStatus
    {
        Close,

        OpenSlidePanel,

        OpenSavePanel,

        OpenLoadPanel,

        Running
    }

    public enum eSelectFloorPanelStatus
    {
        Close,

        LeftOpen,

        RightOpen
    }

    public enum eCheckStatus
    {
        Close,

        Open,

        Running
    }

    public enum eTitleCallStatus
    {
        Normal,

        Select,

        TitleCall
    }

    /// <summary>
    /// Installed by whichever routine opens the confirmation panel. PushOKButton invokes it once
    /// and clears it; when it is null, OK only toggles the panel.
    /// </summary>
    public event Action PushOKButtonCallback;

    /// <summary>
    /// Assigned only by the return-to-title flow; PushCheckUI invokes and clears it while
    /// TitleCallStatus is Select.
    /// </summary>
    public event Action PushCancelButtonCallback;

    /// <summary>
    /// Points at PushOpenUI once the menu has opened, so cancel from a slot closes the whole menu,
    /// or at FinishTitleCallSaveMethod during the title call.
    /// </summary>
    public event Action PushCancelOnSavePanelCallback;

    /// <summary>
    /// Order matters: readData is filled first so SetElevatorState, the slot labels and
    /// StartMainGame all see the final resume values. savePanelButtons and InitialButtonOnUiPanel
    /// must be set before any menu coroutine runs.
    /// </summary>
    private void Start()
    {
        // Debug values win over both a loaded save and a new game; fields not listed here, such as
        // LastGameChapter and LastRotate, keep whatever they held.
        if (SingletonMonoBehaviour<UtilManager>.Instance.debug_mode) 
        {
            DataManager.sv.readData.LastGameSection = debug_game_section;

            DataManager.sv.readData.LastMapId = SingletonMonoBehaviour<UtilManager>.Instance.debug_map_id;

            DataManager.sv.readData.LastGridPositionX = SingletonMonoBehaviour<UtilManager>.Instance.debug_map_x;

            DataManager.sv.readData.LastGridPositionY = SingletonMonoBehaviour<UtilManager>.Instance.debug_map_y;

            DataManager.sv.readData.LastShape = SingletonMonoBehaviour<UtilManager>.Instance.debug_player_image;

            DataManager.sv.readData.LastMusic = SingletonMonoBehaviour<UtilManager>.Instance.debug_music;

            DataManager.sv.readDataOnDLC.language = debug_mode_lng;
        }

        else // 1周目開始
        {
            // A new game resets the resume point to map 109 at cell (5,5) with shape 0 and no
            // music; when continuing, readData keeps the loaded values.
            if (CurrentState.IsNewGame)
            {
                DataManager.sv.readData.LastGameChapter = 1;

                DataManager.sv.readData.LastMapTitle = "";

                DataManager.sv.readData.LastMapId = 109;

                DataManager.sv.readData.LastGridPositionX = 5;

                DataManager.sv.readData.LastGridPositionY = 5;

                DataManager.sv.readData.LastRotate = 0;

                DataManager.sv.readData.LastShape = 0;

                DataManager.sv.readData.LastMusic = -1;

                DataManager.sv.readData.IsInterlude = false;

                DataManager.sv.readData.LastElevatorState = 0;

                DataManager.sv.readData.PlayerWalkSpeed = 0.1f;
            }
        }
        // Either flag discards the stored event and map-object state before StartMainGame runs.
        if (SingletonMonoBehaviour<UtilManager>.Instance.refresh_DB || CurrentState.IsNewGame)
        {
            DataManager.sv.currentEvents.Clear();

            DataManager.sv.currentMapObjs.Clear();
        }

        if (SingletonMonoBehaviour<UtilManager>.Instance.debug_mode)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.InitializeSoundManager(0);
        }    
        
        // Chosen after the debug block so a debug language override already applies.
        if (DataManager.sv.readDataOnDLC.language == Language.CH)
        {
            SlidePanelText.SetActive(false);

            SlidePanelTextForCH.SetActive(true);
        }
        else
        {
            SlidePanelText.SetActive(true);

            SlidePanelTextForCH.SetActive(false);
        }

        // エレベーターの状態復元_データ保存時にeventmanager処理してなくてlastevevatorstate更新されてないかも
        SingletonMonoBehaviour<EventManager>.Instance.SetElevatorState(DataManager.sv.readData.LastElevatorState);

        // The slot labels are refreshed from CurrentState right after
        // DBManager.LoadSaveSlotTextData runs.
        SingletonMonoBehaviour<DBManager>.Instance.LoadSaveSlotTextData();

        UpdateSaveSlotText();

        // GetComponentsInChildren without arguments skips inactive objects, so only slots active
        // at this moment get navigation links.
        savePanelButtons = SaveDataPanelGroup.gameObject.GetComponentsInChildren<Button>();

        InitialButtonOnUiPanel = InitialButtonGameObjectOnUiPanelSlide.GetComponent<Button>();

        // Run as a coroutine because map initialisation is awaited before the player is placed.
        StartCoroutine(StartMainGame());
    }

    public IEnumerator StartMainGame()
    {
        // TalkManageのStartのタイミングの問題でテキストウィンドウ周りの初期化処理が働かない場合が
        // あるので一度ここで、panelとか全部をアクティブ化して走らせて終わったら戻す
        SingletonMonoBehaviour<TalkManager>.Instance.bigPanel.SetActive(true);
        SingletonMonoBehaviour<TalkManager>.Instance.normalPanel.SetActive(true);
        SingletonMonoBehaviour<TalkManager>.Instance.smallPanel.SetActive(true);
        SingletonMonoBehaviour<TalkManager>.Instance.monologuePanel.SetActive(true);
        SingletonMonoBehaviour<TalkManager>.Instance.subPanel.SetActive(true);
        SingletonMonoBehaviour<TalkManager>.Instance.namePanel.SetActive(true);
        SingletonMonoBehaviour<TalkManager>.Instance.subNamePanel.SetActive(true);
        SingletonMonoBehaviour<TalkManager>.Instance.ViewBackLogButton.SetActive(true);

        // Switched back off in the same frame, so the panels are never rendered in their active
        // state.
        SingletonMonoBehaviour<TalkManager>.Instance.bigPanel.SetActive(false);
        SingletonMonoBehaviour<TalkManager>.Instance.normalPanel.SetActive(false);
        SingletonMonoBehaviour<TalkManager>.Instance.smallPanel.SetActive(false);
        SingletonMonoBehaviour<TalkManager>.Instance.monologuePanel.SetActive(false);
        SingletonMonoBehaviour<TalkManager>.Instance.subPanel.SetActive(false);
        SingletonMonoBehaviour<TalkManager>.Instance.namePanel.SetActive(false);
        SingletonMonoBehaviour<TalkManager>.Instance.subNamePanel.SetActive(false);
        SingletonMonoBehaviour<TalkManager>.Instance.ViewBackLogButton.SetActive(false);

        // Events are initialised before the tables are switched and before the entry event runs.
        SingletonMonoBehaviour<EventManager>.Instance.InitializeEventManager();

        // Debug runs and new games get fresh event and map-object tables; a loaded game keeps the
        // tables restored from its save.
        if (SingletonMonoBehaviour<UtilManager>.Instance.debug_mode || CurrentState.IsNewGame)
        {
            SingletonMonoBehaviour<DBManager>.Instance.ChangeCurrentEventTable(0);

            SingletonMonoBehaviour<DBManager>.Instance.ChangeCurrentMapObjTable();
        }

        // Waits for the map manager to finish, so the map image and player placement below act on
        // a ready map.
        yield return SingletonMonoBehaviour<MapManager>.Instance.InitializeMapManager();

        SingletonMonoBehaviour<MapBox>.Instance.LoadMapImage(DataManager.sv.readData.LastMapId);

        // The player is reset to the saved cell, then initialised with the same cell and the saved
        // rotation; the other numeric arguments are passed through unchanged.
        SingletonMonoBehaviour<Player>.Instance.mapObject.PositionReset(DataManager.sv.readData.LastGridPositionX, DataManager.sv.readData.LastGridPositionY);

        SingletonMonoBehaviour<Player>.Instance.mapObject.InitializeObj(1000, new Point2(DataManager.sv.readData.LastGridPositionX, DataManager.sv.readData.LastGridPositionY), true, "プレイヤー", 0, 1, 0, DataManager.sv.readData.LastRotate);

        // A shape of 0 skips ChangeImage and leaves the player's current image.
        if (DataManager.sv.readData.LastShape != 0)
        {
            SingletonMonoBehaviour<Player>.Instance.ChangeImage(DataManager.sv.readData.LastShape);
        }

        if (DataManager.sv.readData.LastMusic != -1)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.StartBGM(DataManager.sv.readData.LastMusic);
        }

        // ゲーム開始時のフェードインイベントを実行
        // インタリュード実行してないか
        if (!DataManager.sv.readData.IsInterlude && !CurrentState.IsNewGame)
        {
            // Only a plain continue gets the fade-in. For example, a loaded save with IsInterlude
            // false and IsNewGame false fades in, while a new game skips this and runs the entry
            // event below.
            StartCoroutine(SingletonMonoBehaviour<EventManager>.Instance.OnGameStartFadein());
        }

        // インタリュード実行してたらインタリュードだけ実行
        if (debug_mode || DataManager.sv.readData.IsInterlude || CurrentState.IsNewGame)
        {
            // The entry event node id is the negated map id, so LastMapId 109 runs node -109. In
            // debug mode a non-interlude continue runs both the fade-in above and this node.
            SingletonMonoBehaviour<EventManager>.Instance.ExecuteNewEventNode(-DataManager.sv.readData.LastMapId);
        }
    }

    /// <summary>
    /// Fills the eight slot labels from CurrentState. Used slots show their stored title and date.
    /// Empty slots show the localized placeholder with anchorMin (0.1,0.1), which SaveMethod later
    /// moves to (0.1,0.5) on the first save.
    /// </summary>
    private void UpdateSaveSlotText()
    {
        for (int i = 0; i < 8; i++)
        {
            Text slotText = this.SavePanelSlotTitle[i];

            if (CurrentState.SaveSlotUse[i])
            {
                slotText.text = CurrentState.SaveSlotTitle[i];

                this.SavePanelSlotDate[i].text = CurrentState.SaveSlotDate[i];
            }
            else
            {
                // データベースに存在しないと、ローカライズが反映されていないのでここでやる

                LocalizeTextCom localizeText = slotText.GetComponent<LocalizeTextCom>();

                if (localizeText != null)
                {
                    slotText.text = localizeText.GetLocalizeString();
                }

                slotText.GetComponent<RectTransform>().anchorMin = new Vector2(0.1f,0.1f);
            }
        }
    }

    /// <summary>
    /// Menu-button handler; ignored while a menu transition runs or while the floor panel,
    /// confirmation panel or backlog is open.
    /// </summary>
    public void PushOpenUI()
    {
        if (this.UiStatus == UtilManager.eUiStatus.Running)
        {
            return;
        }
        bool floorPanelOpen = SingletonMonoBehaviour<UtilManager>.Instance.SelectFloorPanelStatus != UtilManager.eSelectFloorPanelStatus.Close;
        bool checkPanelOpen = SingletonMonoBehaviour<UtilManager>.Instance.CheckStatus != UtilManager.eCheckStatus.Close;
        bool backLogOpen = SingletonMonoBehaviour<TalkManager>.Instance.BackLogStatus == TalkManager.eBackLogStatus.Open;
        if (floorPanelOpen || checkPanelOpen || backLogOpen)
        {
            return;
        }

        // When CurrentState.SS is set, the menu button instead opens the confirmation with index
        // -1, whose OK returns to the Start scene. This path runs even during events.
        if (CurrentState.SS)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(1);

            StartCoroutine(PushCheckUICoroutine(-1));
        }
        else
        {
            // The normal menu refuses to open while an event is running.
            if (SingletonMonoBehaviour<EventManager>.Instance.state == EventManager.eStatus.Event)
            {
                return;
            }
            SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(2);

            StartCoroutine(this.PushOpenUICoroutine());
        }
    }

    /// <summary>
    /// Acts by the current status: Close opens the slide menu, OpenSlidePanel closes it, and
    /// OpenSavePanel or OpenLoadPanel closes the whole stack at once. Each branch sets Running,
    /// waits 0.41 s and then settles. Any other status does nothing.
    /// </summary>
    public IEnumerator PushOpenUICoroutine()
    {
        if (this.UiStatus == UtilManager.eUiStatus.Close)
        {
            // スライドパネルの表示
            UiStatus = UtilManager.eUiStatus.Running;

            // プレイヤーの位置が移動できない位置になる
            SingletonMonoBehaviour<Player>.Instance.mapObject.canMove = MapObject.eMove.denyMove;

            //背景を暗くする
            this.BackColorImage_UIOpenPanel.SetActive(true);

            this.UIOpenPanel.GetComponent<Animator>().SetBool("openMenu", true);

            this.MenuBackGroundCanvas.SetBool("ViewBackground", true);

            // テキストウィンドウを可視化してテキストログボタンをフェードイン

            SingletonMonoBehaviour<TalkManager>.Instance.textWindowCanvas.gameObject.SetActive(true);

            SingletonMonoBehaviour<TalkManager>.Instance.ViewBackLogButton.SetActive(true);

            SingletonMonoBehaviour<TalkManager>.Instance.ViewBackLogButton.GetComponent<Animator>().SetBool("FadeIn", true);

            SingletonMonoBehaviour<TalkManager>.Instance.ViewBackLogButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);

            yield return new WaitForSeconds(0.41f);

            EventSystem.current.SetSelectedGameObject(InitialButtonGameObjectOnUiPanelSlide);

            // セーブデータパネル ⇔ メニューの操作をできるようにする

            int i = 0;

            // Every save slot's right navigation goes to the menu's first button, so focus can
            // move from the slots back to the menu.
            while (i < savePanelButtons.Length)
            {
                Navigation slotNavigation = savePanelButtons[i].navigation;

                slotNavigation.selectOnRight = InitialButtonOnUiPanel;

                savePanelButtons[i].navigation = slotNavigation;

                i++;
            }

            Navigation menuNavigation = InitialButtonOnUiPanel.navigation;

            // Left navigation stays empty until a save or load panel opens and points it at
            // savePanelButtons[0].
            menuNavigation.selectOnLeft = null;

            InitialButtonOnUiPanel.navigation = menuNavigation;

            // Cancel on a slot now acts like the menu button, which from OpenSavePanel or
            // OpenLoadPanel closes everything.
            PushCancelOnSavePanelCallback = PushOpenUI;

            this.UiStatus = UtilManager.eUiStatus.OpenSlidePanel;
        }
        else if (this.UiStatus == UtilManager.eUiStatus.OpenSlidePanel)
        {
            // スライドパネルのクローズ
            UiStatus = UtilManager.eUiStatus.Running;

            this.UIOpenPanel.GetComponent<Animator>().SetBool("openMenu", false);

            this.MenuBackGroundCanvas.SetBool("ViewBackground", false);

            SingletonMonoBehaviour<TalkManager>.Instance.ViewBackLogButton.GetComponent<Animator>().SetBool("FadeIn", false);

            // The backlog is marked Close while the fade plays and Idle once the button is hidden.
            SingletonMonoBehaviour<TalkManager>.Instance.BackLogStatus = TalkManager.eBackLogStatus.Close;

            yield return new WaitForSeconds(0.41f);

            SingletonMonoBehaviour<TalkManager>.Instance.textWindowCanvas.gameObject.SetActive(false);

            SingletonMonoBehaviour<TalkManager>.Instance.ViewBackLogButton.SetActive(false);

            SingletonMonoBehaviour<TalkManager>.Instance.BackLogStatus = TalkManager.eBackLogStatus.Idle;

            this.BackColorImage_UIOpenPanel.SetActive(false);

            this.UiStatus = UtilManager.eUiStatus.Close;

            // Movement is restored only after the slide menu has fully closed.
            SingletonMonoBehaviour<Player>.Instance.mapObject.canMove = MapObject.eMove.allowMove;
        }
        else if (this.UiStatus == UtilManager.eUiStatus.OpenSavePanel || this.UiStatus == UtilManager.eUiStatus.OpenLoadPanel)
        {
            // セーブorロードパネルのクローズ
            UiStatus = UtilManager.eUiStatus.Running;

            // In the save/load close branch, movement is restored before the wait, unlike the
            // slide-menu branch.
            SingletonMonoBehaviour<Player>.Instance.mapObject.canMove = MapObject.eMove.allowMove;

            UIOpenPanel.GetComponent<Animator>().SetBool("openSavePanel", false);

            UIOpenPanel.GetComponent<Animator>().SetBool("openLoadPanel", false);

            UIOpenPanel.GetComponent<Animator>().SetBool("openMenu", false);

            MenuBackGroundCanvas.SetBool("ViewBackground", false);

            SingletonMonoBehaviour<TalkManager>.Instance.ViewBackLogButton.GetComponent<Animator>().SetBool("FadeIn", false);

            SingletonMonoBehaviour<TalkManager>.Instance.BackLogStatus = TalkManager.eBackLogStatus.Close;

            yield return new WaitForSeconds(0.41f);

            SingletonMonoBehaviour<TalkManager>.Instance.textWindowCanvas.gameObject.SetActive(false);

            SingletonMonoBehaviour<TalkManager>.Instance.ViewBackLogButton.SetActive(false);

            SingletonMonoBehaviour<TalkManager>.Instance.BackLogStatus = TalkManager.eBackLogStatus.Idle;

            this.BackColorImage_UIOpenPanel.SetActive(false);

            this.UiStatus = UtilManager.eUiStatus.Close;
        }

        // After a full close the slots stop taking input and focus is cleared; opening branches
        // end in OpenSlidePanel and skip this.
        if (UiStatus == UtilManager.eUiStatus.Close)
        {
            SetInteractable(SaveDataPanelGroup,false);

            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    /// <summary>
    /// Save-panel button handler; ignored during events and during menu transitions.
    /// </summary>
    public void PushOpenSavePanelUI()
    {
        if (SingletonMonoBehaviour<EventManager>.Instance.state == EventManager.eStatus.Event)
        {
            return;
        }

        if (this.UiStatus == UtilManager.eUiStatus.Running)
        {
            return;
        }

        SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(1);

        StartCoroutine(PushOpenSavePanelUICoroutine());
    }

    /// <summary>
    /// Handles three transitions: slide menu to save panel, save panel back to the slide menu, and
    /// load panel to save panel. The swap keeps the slots interactable because they already are.
    /// </summary>
    public IEnumerator PushOpenSavePanelUICoroutine()
    {
        if (this.UiStatus == UtilManager.eUiStatus.OpenSlidePanel)
        {
            // スライドパネルから、セーブパネルを開く
            UiStatus = UtilManager.eUiStatus.Running;

            UIOpenPanel.GetComponent<Animator>().SetBool("openSavePanel", true);

            yield return new WaitForSeconds(0.41f);

            SetInteractable(SaveDataPanelGroup, true);

            EventSystem.current.SetSelectedGameObject(InitialButtonGameObjectOnSaveDataPanel);

            // セーブデータパネル ⇔ メニューの操作をできるようにする

            Navigation menuNavigation = InitialButtonOnUiPanel.navigation;

            // Lets focus move left from the menu into the first slot while the panel is open.
            menuNavigation.selectOnLeft = savePanelButtons[0];

            InitialButtonOnUiPanel.navigation = menuNavigation;

            this.UiStatus = UtilManager.eUiStatus.OpenSavePanel;
        }
        else if (this.UiStatus == UtilManager.eUiStatus.OpenSavePanel)
        {
            // セーブパネルからスライドパネルに戻る
            UiStatus = UtilManager.eUiStatus.Running;

            UIOpenPanel.GetComponent<Animator>().SetBool("openSavePanel", false);

            yield return new WaitForSeconds(0.41f);

            SetInteractable(SaveDataPanelGroup, false);

            EventSystem.current.SetSelectedGameObject(InitialButtonGameObjectOnUiPanelSlide);

            this.UiStatus = UtilManager.eUiStatus.OpenSlidePanel;
        }
        else if (this.UiStatus == UtilManager.eUiStatus.OpenLoadPanel)
        {
            // ロードパネルから、セーブパネルを開く
            UiStatus = UtilManager.eUiStatus.Running;

            // The swap fires a trigger and flips both bools in one step, so the Animator goes
            // straight from the load layout to the save layout.
            this.UIOpenPanel.GetComponent<Animator>().SetTrigger("loadTosave");

            this.UIOpenPanel.GetComponent<Animator>().SetBool("openLoadPanel", false);

            this.UIOpenPanel.GetComponent<Animator>().SetBool("openSavePanel", true);
                           
            yield return new WaitForSeconds(0.41f);

            this.UiStatus = UtilManager.eUiStatus.OpenSavePanel;
        }
    }

    /// <summary>
    /// Load-panel button handler, mirroring PushOpenSavePanelUI.
    /// </summary>
    public void PushOpenLoadPanelUI()
    {
        if (SingletonMonoBehaviour<EventManager>.Instance.state == EventManager.eStatus.Event)
        {
            return;
        }

        if (this.UiStatus == UtilManager.eUiStatus.Running)
        {
            return;
        }

        SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(1);

        StartCoroutine(PushOpenLoadPanelUICoroutine());
    }

    /// <summary>
    /// Mirror of the save-panel coroutine: slide menu to load panel, load panel back to the slide
    /// menu, and save panel to load panel.
    /// </summary>
    public IEnumerator PushOpenLoadPanelUICoroutine()
    {
        if (this.UiStatus == UtilManager.eUiStatus.OpenSlidePanel)
        {
            // スライドパネルから、ロードパネルを開く

            UiStatus = UtilManager.eUiStatus.Running;

            UIOpenPanel.GetComponent<Animator>().SetBool("openLoadPanel", true);

            yield return new WaitForSeconds(0.41f);

            SetInteractable(SaveDataPanelGroup, true);

            EventSystem.current.SetSelectedGameObject(InitialButtonGameObjectOnSaveDataPanel);

            // セーブデータパネル ⇔ メニューの操作をできるようにする

            Navigation menuNavigation = InitialButtonOnUiPanel.navigation;

            menuNavigation.selectOnLeft = savePanelButtons[0];

            InitialButtonOnUiPanel.navigation = menuNavigation;

            this.UiStatus = UtilManager.eUiStatus.OpenLoadPanel;
        }
        else if (this.UiStatus == UtilManager.eUiStatus.OpenLoadPanel)
        {
            // ロードパネルからスライドパネルに戻る
            UiStatus = UtilManager.eUiStatus.Running;

            UIOpenPanel.GetComponent<Animator>().SetBool("openLoadPanel", false);

            yield return new WaitForSeconds(0.41f);

            SetInteractable(SaveDataPanelGroup, false);

            EventSystem.current.SetSelectedGameObject(InitialButtonGameObjectOnUiPanelSlide);

            this.UiStatus = UtilManager.eUiStatus.OpenSlidePanel;
        }
        else if (this.UiStatus == UtilManager.eUiStatus.OpenSavePanel)
        {
            // セーブパネルから、ロードパネルを開く
            UiStatus = UtilManager.eUiStatus.Running;

            this.UIOpenPanel.GetComponent<Animator>().SetTrigger("saveToload");

            this.UIOpenPanel.GetComponent<Animator>().SetBool("openSavePanel", false);

            this.UIOpenPanel.GetComponent<Animator>().SetBool("openLoadPanel", true);

            yield return new WaitForSeconds(0.41f);

            this.UiStatus = UtilManager.eUiStatus.OpenLoadPanel;
        }
    }

    /// <summary>
    /// An index of 0 marks the left side as open; any other value marks the right side.
    /// </summary>
    public void OpenSelectFloorPanel(int i)
    {
        StartCoroutine(OpenSelectFloorPanelCoroutin(i));
    }

    private IEnumerator OpenSelectFloorPanelCoroutin(int i)
    {
        if (i == 0)
        {
            this.SelectFloorPanelStatus = UtilManager.eSelectFloorPanelStatus.LeftOpen;
        }
        else
        {
            this.SelectFloorPanelStatus = UtilManager.eSelectFloorPanelStatus.RightOpen;
        }

        // One Animator bool per elevator state picks the floor layout. If the state matches none
        // of the five, no bool is set, but the status above is already marked open.
        if (SingletonMonoBehaviour<EventManager>.Instance.elevatorState == EventManager.eElevatorStatus.FirstToFourth)
        {
            this.SelectFloorPanel.SetBool("1_4Open", true);
        }
        else if (SingletonMonoBehaviour<EventManager>.Instance.elevatorState == EventManager.eElevatorStatus._1_4_5)
        {
            this.SelectFloorPanel.SetBool("1_4_5Open", true);
        }
        else if (SingletonMonoBehaviour<EventManager>.Instance.elevatorState == EventManager.eElevatorStatus._1_4_B1)
        {
            this.SelectFloorPanel.SetBool("1_4_B1Open", true);
        }
        else if (SingletonMonoBehaviour<EventManager>.Instance.elevatorState == EventManager.eElevatorStatus._1_4_6_BI)
        {
            this.SelectFloorPanel.SetBool("1_4_6_B1Open", true);
        }
        else if (SingletonMonoBehaviour<EventManager>.Instance.elevatorState == EventManager.eElevatorStatus._1_4_5_6_BI)
        {
            this.SelectFloorPanel.SetBool("FullOpen", true);
        }

        // なぜかOpenSelectFloorPanelCoroutin一回目だけアニメーションのタイミング合わない
        // のでアニメーション再生前に待ちの間を作る
        yield return null;

        // Waits until the current state on layer 0 reaches normalizedTime 1, the end of one pass,
        // before focusing the first floor button.
        yield return new WaitWhile(() => SelectFloorPanel.GetCurrentAnimatorStateInfo(0).normalizedTime < 1);

        EventSystem.current.SetSelectedGameObject(InitialButtonGameObjectOnSelectFloor);
    }

    public void CloseSelectFloorPanel()
    {
        StartCoroutine(CloseSelectFloorPanelCoroutin());
    }

    /// <summary>
    /// Focus is cleared first so no floor button stays selected while the panel closes; the status
    /// becomes Close one frame later.
    /// </summary>
    private IEnumerator CloseSelectFloorPanelCoroutin()
    {
        EventSystem.current.SetSelectedGameObject(null);

        if (SingletonMonoBehaviour<EventManager>.Instance.elevatorState == EventManager.eElevatorStatus.FirstToFourth)
        {
            this.SelectFloorPanel.SetBool("1_4Open", false);
        }
        else if (SingletonMonoBehaviour<EventManager>.Instance.elevatorState == EventManager.eElevatorStatus._1_4_5)
        {
            this.SelectFloorPanel.SetBool("1_4_5Open", false);
        }
        else if (SingletonMonoBehaviour<EventManager>.Instance.elevatorState == EventManager.eElevatorStatus._1_4_B1)
        {
            this.SelectFloorPanel.SetBool("1_4_B1Open", false);
        }
        else if (SingletonMonoBehaviour<EventManager>.Instance.elevatorState == EventManager.eElevatorStatus._1_4_6_BI)
        {
            this.SelectFloorPanel.SetBool("1_4_6_B1Open", false);
        }
        else if (SingletonMonoBehaviour<EventManager>.Instance.elevatorState == EventManager.eElevatorStatus._1_4_5_6_BI)
        {
            this.SelectFloorPanel.SetBool("FullOpen", false);
        }

        yield return null;

        this.SelectFloorPanelStatus = UtilManager.eSelectFloorPanelStatus.Close;
    }

    /// <summary>
    /// Ignored when no side is open. It closes the panel with the same elevator-state bool, then
    /// moves by side and index. For example, RightOpen with i 2 calls MapMove(133). An index
    /// outside 0 to 4 moves nowhere but still closes the panel.
    /// </summary>
    public void PushSelectFloorPanel(int i)
    {
        if (this.SelectFloorPanelStatus == UtilManager.eSelectFloorPanelStatus.Close)
        {
            return;
        }
        if (SingletonMonoBehaviour<EventManager>.Instance.elevatorState == EventManager.eElevatorStatus.FirstToFourth)
        {
            this.SelectFloorPanel.SetBool("1_4Open", false);
        }
        else if (SingletonMonoBehaviour<EventManager>.Instance.elevatorState == EventManager.eElevatorStatus._1_4_5)
        {
            this.SelectFloorPanel.SetBool("1_4_5Open", false);
        }
        else if (SingletonMonoBehaviour<EventManager>.Instance.elevatorState == EventManager.eElevatorStatus._1_4_B1)
        {
            this.SelectFloorPanel.SetBool("1_4_B1Open", false);
        }
        else if (SingletonMonoBehaviour<EventManager>.Instance.elevatorState == EventManager.eElevatorStatus._1_4_6_BI)
        {
            this.SelectFloorPanel.SetBool("1_4_6_B1Open", false);
        }
        else if (SingletonMonoBehaviour<EventManager>.Instance.elevatorState == EventManager.eElevatorStatus._1_4_5_6_BI)
        {
            this.SelectFloorPanel.SetBool("FullOpen", false);
        }

        if (this.SelectFloorPanelStatus == UtilManager.eSelectFloorPanelStatus.LeftOpen)
        {
            if (i == 0)
            {
                SingletonMonoBehaviour<EventManager>.Instance.MapMove(138);
            }
            else if (i == 1)
            {
                SingletonMonoBehaviour<EventManager>.Instance.MapMove(124);
            }
            else if (i == 2)
            {
                SingletonMonoBehaviour<EventManager>.Instance.MapMove(132);
            }
            else if (i == 3)
            {
                SingletonMonoBehaviour<EventManager>.Instance.MapMove(128);
            }
            else if (i == 4)
            {
                SingletonMonoBehaviour<EventManager>.Instance.MapMove(130);
            }
        }
        else if (this.SelectFloorPanelStatus == UtilManager.eSelectFloorPanelStatus.RightOpen)
        {
            if (i == 0)
            {
                SingletonMonoBehaviour<EventManager>.Instance.MapMove(139);
            }
            else if (i == 1)
            {
                SingletonMonoBehaviour<EventManager>.Instance.MapMove(125);
            }
            else if (i == 2)
            {
                SingletonMonoBehaviour<EventManager>.Instance.MapMove(133);
            }
            else if (i == 3)
            {
                SingletonMonoBehaviour<EventManager>.Instance.MapMove(129);
            }
            else if (i == 4)
            {
                SingletonMonoBehaviour<EventManager>.Instance.MapMove(131);
            }
        }
        // Set to Close immediately, unlike CloseSelectFloorPanelCoroutin, which waits a frame.
        this.SelectFloorPanelStatus = UtilManager.eSelectFloorPanelStatus.Close;
    }

    /// <summary>
    /// Slot and confirm entry point. During an event with SS set and no title call, it toggles the
    /// confirmation unless something is Running. Otherwise events with a Normal title state block
    /// it. A Select title state routes to the cancel callback, and index 7 is refused while the
    /// save panel is open.
    /// </summary>
    public void PushCheckUI(int i)
    {
        if (SingletonMonoBehaviour<EventManager>.Instance.state == EventManager.eStatus.Event && TitleCallStatus == eTitleCallStatus.Normal && CurrentState.SS)
        {
            if (this.CheckStatus == UtilManager.eCheckStatus.Running || this.UiStatus == UtilManager.eUiStatus.Running)
            {
                return;
            }

            SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(1);

            StartCoroutine(PushCheckUICoroutine(i));
        }
        else
        {
            if (SingletonMonoBehaviour<EventManager>.Instance.state == EventManager.eStatus.Event && TitleCallStatus == eTitleCallStatus.Normal)
            {
                return;
            }
            else
            {
                if (TitleCallStatus == eTitleCallStatus.Select)
                {
                    // The cancel callback also clears itself; clearing here covers it either way
                    // and ends the handler.
                    PushCancelButtonCallback();

                    PushCancelButtonCallback = null;

                    return;
                }

                if (this.CheckStatus == UtilManager.eCheckStatus.Running || this.UiStatus == UtilManager.eUiStatus.Running)
                {
                    return;
                }

                if (this.UiStatus == UtilManager.eUiStatus.OpenSavePanel && i == 7)
                {
                    return;
                }
            }

            SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(1);

            StartCoroutine(PushCheckUICoroutine(i));
        }
    }

    /// <summary>
    /// If the panel is closed, it picks the text and OK action: -1 returns to title, the load panel
    /// loads slot i, the save panel saves to slot i. Any other status opens it with no new action.
    /// If the panel is open, it closes it and drops the action. Focus is then restored to whatever
    /// layer lies underneath.
    /// </summary>
    public IEnumerator PushCheckUICoroutine(int i)
    {
        if (this.CheckStatus == UtilManager.eCheckStatus.Close)
        {
            if (i == -1)
            {
                CheckPanelText.text = SingletonMonoBehaviour<NonDestoryManager>.Instance.localize_text.GetParam(234d).GetText(DataManager.sv.readDataOnDLC.language);

                PushOKButtonCallback = () =>
                {
                    CheckStatus = UtilManager.eCheckStatus.Running;

                    SingletonMonoBehaviour<TalkManager>.Instance.ViewBackLogButton.GetComponent<Animator>().SetBool("FadeIn", false);

                    StartCoroutine(MoveSceneCoroutine("Start"));
                };
            }
            else if (UtilManager.eUiStatus.OpenLoadPanel == this.UiStatus)
            {
                CheckPanelText.text = SingletonMonoBehaviour<NonDestoryManager>.Instance.localize_text.GetParam(235d).GetText(DataManager.sv.readDataOnDLC.language);

                PushOKButtonCallback = () =>
                {
                    //ロードできない
                    if (!CurrentState.SaveSlotUse[i])
                    {
                        // The slot is empty, so the panel, still Open at this point, takes its
                        // closing branch and nothing loads.
                        StartCoroutine(PushCheckUICoroutine(0));

                        return;
                    }

                    // Cleared before the scene reloads so the next Start keeps the loaded resume
                    // values and StartMainGame keeps the saved tables.
                    CurrentState.IsNewGame = false;

                    SingletonMonoBehaviour<DBManager>.Instance.ReadAndCopySaveData(i);

                    SingletonMonoBehaviour<DBManager>.Instance.ReadSaveSlotData(i);

                    // Running blocks further input while the fade and scene load run.
                    CheckStatus = UtilManager.eCheckStatus.Running;

                    StartCoroutine(MoveSceneCoroutine("Main"));
                };
            }
            else if (UtilManager.eUiStatus.OpenSavePanel == this.UiStatus)
            {
                CheckPanelText.text = SingletonMonoBehaviour<NonDestoryManager>.Instance.localize_text.GetParam(236d).GetText(DataManager.sv.readDataOnDLC.language);

                PushOKButtonCallback = () =>
                {
                    // The save is written first; the status is then set back to Open just before
                    // the call so PushCheckUICoroutine(0) takes its closing branch. Every path
                    // here ends the same way.
                    SaveMethod(i);

                    CheckStatus = UtilManager.eCheckStatus.Running;

                    if (!DataManager.sv.readData.IsInterlude)
                    {
                        try
                        {
                            CheckStatus = UtilManager.eCheckStatus.Open;

                            StartCoroutine(PushCheckUICoroutine(0));
                        }
                        catch
                        {
                            
                            Debug.LogWarning("catch NullReferenceException");

                            CheckStatus = UtilManager.eCheckStatus.Open;

                            StartCoroutine(PushCheckUICoroutine(0));
                        }
                    }
                    else
                    {
                        CheckStatus = UtilManager.eCheckStatus.Open;

                        StartCoroutine(PushCheckUICoroutine(0));
                    }
                };
            }
            // Shared opening steps: block input, dim the background, play the open animation, then
            // mark Open after 0.21 s.
            CheckStatus = UtilManager.eCheckStatus.Running;

            BackColorImage_CheckPanel.SetActive(true);

            CheckPanel.GetComponent<Animator>().SetBool("openCheckPanel", true);

            yield return new WaitForSeconds(0.21f);

            this.CheckStatus = UtilManager.eCheckStatus.Open;
        }
        else if (this.CheckStatus == UtilManager.eCheckStatus.Open)
        {
            CheckStatus = UtilManager.eCheckStatus.Running;

            CheckPanel.GetComponent<Animator>().SetBool("openCheckPanel", false);

            // Closing waits 0.41 s, longer than the 0.21 s opening wait.
            yield return new WaitForSeconds(0.41f);

            this.BackColorImage_CheckPanel.SetActive(false);
            

            this.CheckStatus = UtilManager.eCheckStatus.Close;

            // After this, an OK press with no new action only toggles the panel through
            // PushCheckUICoroutine(0).
            PushOKButtonCallback = null;
        }

        // Once closed, focus returns to the layer underneath, and the slots regain input if a save
        // or load panel is still open.
        if (this.CheckStatus == UtilManager.eCheckStatus.Close)
        {
            SetInteractable(CheckPanelGroup, false);

            if (this.UiStatus == UtilManager.eUiStatus.OpenLoadPanel || this.UiStatus == UtilManager.eUiStatus.OpenSavePanel)
            {
                EventSystem.current.SetSelectedGameObject(InitialButtonGameObjectOnSaveDataPanel);

                SetInteractable(SaveDataPanelGroup, true);
            }
            else if (this.UiStatus == UtilManager.eUiStatus.OpenSlidePanel)
            {
                EventSystem.current.SetSelectedGameObject(InitialButtonGameObjectOnUiPanelSlide);
            }
            else if (this.UiStatus == UtilManager.eUiStatus.Close)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
        }

        // While the panel is open only it takes input; the slots are disabled and focus starts on
        // its first button.
        if (this.CheckStatus == UtilManager.eCheckStatus.Open)
        {
            SetInteractable(CheckPanelGroup, true);

            SetInteractable(SaveDataPanelGroup, false);

            EventSystem.current.SetSelectedGameObject(InitialButtonGameObjectOnCheckPanel);
        }
    }

    /// <summary>
    /// Builds the slot title from the chapter and map title, stamps the local time, updates that
    /// slot's labels and writes a SaveSlot through DBManager. The position and rotation come from
    /// the player's live grid state, not the Last* fields.
    /// </summary>
    public void SaveMethod(int i, bool autoSaveIsInterlude = false)
    {
        string title;

        if (DataManager.sv.readDataOnDLC.language == Language.JP || DataManager.sv.readDataOnDLC.language == Language.CH)
        {
            // JP and CH titles use the chapter word form without truncation.
            title = "第" + DataManager.sv.readData.LastGameChapter + "章　" + DataManager.sv.readData.LastMapTitle;
        }
        else
        {
            title = "Ch." + DataManager.sv.readData.LastGameChapter + "　" + DataManager.sv.readData.LastMapTitle;

            // Titles longer than 37 characters keep the first 36 plus "...": a 40-character title
            // becomes 39 characters.
            if (title.Length > 37)
            {
                title = title.Substring(0, 36) + "...";
            }
        }

        string date = DateTime.Now.ToString("yyyy/MM/dd HH:mm");

        SavePanelSlotTitle[i].text = title;

        SavePanelSlotDate[i].text = date;

        // A slot saved to for the first time moves its label from the empty-slot anchor (0.1,0.1)
        // set in UpdateSaveSlotText to (0.1,0.5).
        if (!CurrentState.SaveSlotUse[i])
        {
            SavePanelSlotTitle[i].GetComponent<RectTransform>().anchorMin = new Vector2(0.1f,0.5f);
        }

        bool isInterlude = false;

        // The optional flag lets a caller record an interlude save even when readData.IsInterlude
        // is false.
        if (DataManager.sv.readData.IsInterlude || autoSaveIsInterlude)
        {
            isInterlude = true;
        }

        SaveSlot saveSlot = new SaveSlot();

        saveSlot.initialize(
            i,
            true,
            title,
            date,
            DataManager.sv.readData.LastGameSection,
            DataManager.sv.readData.LastGameChapter,
            SingletonMonoBehaviour<Player>.Instance.mapObject.currentGridPosition.x,
            SingletonMonoBehaviour<Player>.Instance.mapObject.currentGridPosition.y,
            DataManager.sv.readData.LastMapId,
            SingletonMonoBehaviour<Player>.Instance.mapObject.rotate,
            DataManager.sv.readData.LastShape,
            DataManager.sv.readData.LastMusic,
            isInterlude,
            DataManager.sv.readData.LastElevatorState);
        
        SingletonMonoBehaviour<DBManager>.Instance.WriteSaveSlotData(saveSlot);
    }

    /// <summary>
    /// Ignored while the confirmation panel is mid-animation. During an event with a Normal title
    /// state, OK works only when SS is set. Each path plays the button sound, then runs the
    /// installed action once or toggles the panel if none is installed.
    /// </summary>
    public void PushOKButton()
    {
        if (this.CheckStatus == UtilManager.eCheckStatus.Running)
        {
            return;
        }

        if (SingletonMonoBehaviour<EventManager>.Instance.state == EventManager.eStatus.Event && TitleCallStatus == eTitleCallStatus.Normal)
        {
            if (!CurrentState.SS)
            {
                return;
            }
            else
            {
                SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(1);

                if (this.PushOKButtonCallback == null)
                {
                    StartCoroutine(PushCheckUICoroutine(0));
                }
                else
                {
                    PushOKButtonCallback();

                    // Cleared after the call, so anything the action itself assigned to
                    // PushOKButtonCallback before returning is overwritten.
                    PushOKButtonCallback = null;
                }
            }
        }

        else
        {
            SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(1);

            if (this.PushOKButtonCallback == null)
            {
                StartCoroutine(PushCheckUICoroutine(0));
            }
            else
            {
                PushOKButtonCallback();

                PushOKButtonCallback = null;
            }
        }
    }

    // タイトルに戻るプロセス
    public void StartTitleCallSaveMethod()
    {
        // Marked as an interlude before the prompt, so a save made during this flow records the
        // interlude flag through SaveMethod.
        DataManager.sv.readData.IsInterlude = true;

        SingletonMonoBehaviour<TalkManager>.Instance.ResetTalkPanel();

        StartCoroutine(StartTitleCallSaveMethodCoroutine());
    }

    /// <summary>
    /// Opens the confirmation directly rather than through PushCheckUICoroutine and installs both
    /// OK and cancel actions. TitleCallStatus becomes Select only after the 0.5 s wait, which is
    /// when PushCheckUI starts routing to the cancel action.
    /// </summary>
    public IEnumerator StartTitleCallSaveMethodCoroutine()
    {
        CheckPanelText.text = SingletonMonoBehaviour<NonDestoryManager>.Instance.localize_text.GetParam(237d).GetText(DataManager.sv.readDataOnDLC.language);
        
        EventSystem.current.SetSelectedGameObject(InitialButtonGameObjectOnCheckPanel);

        PushOKButtonCallback = () =>
        {
            // The TitleCall state lets PushCheckUI and PushOKButton pass their event checks, which
            // block only while the state is Normal.
            TitleCallStatus = UtilManager.eTitleCallStatus.TitleCall;

            PushCancelButtonCallback = null;
            
            int i = 0;

            // The slot-to-menu links are removed because the slide menu is not open in this flow.
            while (i < savePanelButtons.Length)
            {
                Navigation slotNavigation = savePanelButtons[i].navigation;

                slotNavigation.selectOnRight = null;

                savePanelButtons[i].navigation = slotNavigation;

                i++;
            }

            StartCoroutine(OpenLoadPanelOnTitleCallMethodCoroutine());
        };

        // Declining closes the panel, restores the Normal state, hides the mini logo, clears the
        // interlude flag and resumes event processing.
        PushCancelButtonCallback = () =>
        {
            StartCoroutine(PushCheckUICoroutine(0));

            PushCancelButtonCallback = null;

            TitleCallStatus = UtilManager.eTitleCallStatus.Normal;
            
            SingletonMonoBehaviour<EventManager>.Instance.LogoImage_mini.SetBool("view", false);

            DataManager.sv.readData.IsInterlude = false;

            SingletonMonoBehaviour<EventManager>.Instance.AdditionalRunEventNode();
        };

        CheckStatus = UtilManager.eCheckStatus.Running;

        BackColorImage_CheckPanel.SetActive(true);

        CheckPanel.GetComponent<Animator>().SetBool("openCheckPanel", true);

        yield return new WaitForSeconds(0.5f);

        TitleCallStatus = UtilManager.eTitleCallStatus.Select;

        CheckStatus = UtilManager.eCheckStatus.Open;

        SetInteractable(CheckPanelGroup, true);
    }

    /// <summary>
    /// Closes the confirmation, which is still Open, and slides in the save panel through the
    /// titleCall bool. Once status is OpenSavePanel, slot presses open save confirmations and
    /// cancel on the panel runs FinishTitleCallSaveMethod.
    /// </summary>
    public IEnumerator OpenLoadPanelOnTitleCallMethodCoroutine()
    {
        StartCoroutine(PushCheckUICoroutine(0));

        UiStatus = UtilManager.eUiStatus.Running;

        SetInteractable(SaveDataPanelGroup, true);

        UIOpenPanel.GetComponent<Animator>().SetBool("titleCall", true);

        yield return new WaitForSeconds(0.3f);

        BackColorImage_TitleCall.SetActive(true);

        PushCancelOnSavePanelCallback = FinishTitleCallSaveMethod;

        UiStatus = UtilManager.eUiStatus.OpenSavePanel;
    }

    public void FinishTitleCallSaveMethod()
    {
        StartCoroutine(FinishTitleCallSaveMethodCoroutine());
    }

    /// <summary>
    /// Takes the save panel down, then restores the Normal title state, clears focus and the
    /// interlude flag, and resumes events the same way the cancel action does.
    /// </summary>
    public IEnumerator FinishTitleCallSaveMethodCoroutine()
    {
        UiStatus = UtilManager.eUiStatus.Running;

        SetInteractable(SaveDataPanelGroup, false);

        PushCheckUI(0);

        UIOpenPanel.GetComponent<Animator>().SetBool("titleCall", false);

        BackColorImage_TitleCall.SetActive(false);

        yield return new WaitForSeconds(0.41f);

        UiStatus = UtilManager.eUiStatus.Close;

        TitleCallStatus = UtilManager.eTitleCallStatus.Normal;

        EventSystem.current.SetSelectedGameObject(null);

        SingletonMonoBehaviour<EventManager>.Instance.LogoImage_mini.SetBool("view", false);

        DataManager.sv.readData.IsInterlude = false;
        
        SingletonMonoBehaviour<EventManager>.Instance.AdditionalRunEventNode();
    }

    /// <summary>
    /// Fades BGM over 1 s unless ContinueMusic is set, plays the full-screen fade-out and waits 1.5
    /// s. It then loads the named scene, which activates as soon as it is ready; callers pass
    /// "Start" or "Main".
    /// </summary>
    public IEnumerator MoveSceneCoroutine(string name)
    {
        if(!CurrentState.ContinueMusic)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.StopBGM(1.0f,true);
        }        

        OverallFadeOutImage.SetBool("fadeout",true);

        yield return new WaitForSeconds(1.5f);

        AsyncOperation async = SceneManager.LoadSceneAsync(name);

        async.allowSceneActivation = true;

        yield return async;
    }

    /// <summary>
    /// Changes only the interactable flag; the group's alpha and raycast blocking are left as they
    /// are.
    /// </summary>
    void SetInteractable(CanvasGroup canvasGroup, bool stat)
    {
        canvasGroup.interactable = stat;
    }

    /// <summary>
    /// Runs whichever handler was last assigned: PushOpenUI after the menu opened, or
    /// FinishTitleCallSaveMethod during the title call.
    /// </summary>
    public void PushCancelOnSavePanel()
    {
        PushCancelOnSavePanelCallback();
    }
}
