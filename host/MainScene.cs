/*
 * Builds the Main scene's objects when that scene loads. Input comes first, then one root named
 * Canvas that parents all the UI, then the player with the main camera. After that come the map,
 * event, controller, speed, talk and menu managers, in that order. Each manager receives its UI
 * pieces and prefabs through public fields, and pieces meant only to be cloned are marked with
 * StandIn.KeepAsAsset. Several panels are tied to Animator bools through ShowWhileBools.Add, so
 * the animator state the managers set governs them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The Main scene as its scene file holds it: the player with the main camera, the map, event,
/// talk and menu managers with their UI, and the prefabs they instantiate.
/// </summary>
public static class MainScene
{
    public static void Build()
    {
        // The returned ControllerManager is not kept; nothing built here is handed a reference to
        // it.
        Boot.Input();
        // Made with Make.Obj only; no Canvas component is added to this root.
        GameObject canvas = Make.Obj("Canvas");
        BuildPlayer();
        BuildMap(canvas);
        BuildEvents(canvas);
        // Before TalkManager: the B that closes the history must not also advance the talk.
        new GameObject("RewiredPlayerController").AddComponent<RewiredPlayerController>();
        new GameObject("GameSpeedManager").AddComponent<GameSpeedManager>();
        BuildTalk(canvas);
        BuildMenu(canvas);
    }

    /// <summary>The player's map piece, a blank sprite per look (LB, LU, RB, RU each), and the
    /// main camera following it.</summary>
    private static void BuildPlayer()
    {
        GameObject go = Boot.CharacterPrefab("Player");
        // The prefab's destroy tag is cleared, so whatever removes destroy-tagged objects on a map
        // change leaves the player in place.
        go.tag = "Untagged";
        Player player = go.AddComponent<Player>();
        string[] sides = { "LB", "LU", "RB", "RU" };
        // 23 looks times 4 facings gives 92 sprites, stored at index look * 4 + facing, with
        // facings in the order of sides. For example, i = 10 gives 10 / 4 = 2 and 10 % 4 = 2, so
        // "look2_RB".
        player.charaImages = new Sprite[23 * 4];
        for (int i = 0; i < player.charaImages.Length; i++)
        {
            player.charaImages[i] = Make.Sprite("look" + i / 4 + "_" + sides[i % 4]);
        }
        MapObject mapObject = go.GetComponent<MapObject>();
        // Look 0's four sprites replace the Player_LB and other facings set by CharacterPrefab, in
        // the same LB, LU, RB, RU order as sides.
        mapObject.LBSprite = player.charaImages[0];
        mapObject.LUSprite = player.charaImages[1];
        mapObject.RBSprite = player.charaImages[2];
        mapObject.RUSprite = player.charaImages[3];

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        // Parented to the player so it moves with it; passing false to SetParent keeps the local
        // offset set next.
        camera.transform.SetParent(go.transform, false);
        // The offset puts the camera 50 units back on z and 1.4 below the player. Unity cameras
        // face +z, so the camera looks toward the map.
        camera.transform.localPosition = new Vector3(0f, -1.4f, -50f);
        camera.AddComponent<Camera>();
        // The vignette effect is added but starts disabled.
        camera.AddComponent<VignetteAndChromaticAberration>().enabled = false;
    }

    private static void BuildMap(GameObject canvas)
    {
        GameObject go = new GameObject("MapManager");
        MapManager map = go.AddComponent<MapManager>();
        // The current-map label is a Text under the shared canvas.
        map.CurrentMapText = Make.Text("CurrentMapText", canvas);
        map.blackHex = Asset("blackHex");
        map.whiteHex = Asset("whiteHex");
        map.blueHex = Asset("blueHex");
        map.yellowHex = Asset("yellowHex");
        map.entranceHex = Asset("entranceHex");
        // entranceHex is the only hex that gets a tag and an Animator.
        map.entranceHex.tag = "entrance_hex";
        map.entranceHex.AddComponent<Animator>();

        // One blank image per map id from 101 (index 36 is ChangeMapImageSet 0's), and the map
        // parts whose pieces are tagged mapParts.
        MapBox box = go.AddComponent<MapBox>();
        box.mapImagePrefab = new GameObject[37];
        for (int i = 0; i < box.mapImagePrefab.Length; i++)
        {
            // For example, i = 0 gives "mapImage101", and i = 36, the last, gives "mapImage137".
            box.mapImagePrefab[i] = Asset("mapImage" + (101 + i));
        }
        box.mapPartsImagePrefab = new GameObject[9];
        for (int i = 0; i < box.mapPartsImagePrefab.Length; i++)
        {
            // The nine parts are mapParts1 through mapParts9. The tagged piece is a child named
            // "part", so a search by the mapParts tag finds that child, not the prefab root.
            box.mapPartsImagePrefab[i] = Asset("mapParts" + (i + 1));
            GameObject part = new GameObject("part");
            part.tag = "mapParts";
            part.transform.SetParent(box.mapPartsImagePrefab[i].transform, false);
        }
    }

    private static void BuildEvents(GameObject canvas)
    {
        EventManager events = new GameObject("EventManager").AddComponent<EventManager>();
        events.stagingObj = Make.Anim("StagingPanel", canvas);
        events.effectObj = Make.Anim("EffectPanel", canvas);
        // fragranceImage is a child of the effect panel, so it is only active in the hierarchy
        // while that panel is.
        Make.Image("fragranceImage", events.effectObj.gameObject, false);
        events.effectObjImage = Make.Image("EffectImage", canvas, false);
        events.flashTextObj = Make.Anim("FlashText", canvas);
        events.timeleapEffectObj = Make.Anim("TimeLeapEffect", canvas);
        events.kyomeiEffectObj = Asset("KyomeiEffect");

        GameObject subCamera = new GameObject("SubCamera");
        // SubCamera and SolidPlayerScreen are made inactive and have no parent; EventManager keeps
        // references to their components.
        subCamera.SetActive(false);
        events.subCamera = subCamera.AddComponent<Camera>();
        GameObject solid = new GameObject("SolidPlayerScreen");
        solid.SetActive(false);
        solid.AddComponent<SpriteRenderer>();
        // The Animator shares its object with the SpriteRenderer added just before it.
        events.SolidPlayerScreen = solid.AddComponent<Animator>();
        events.WallImage = new Image[4];
        for (int i = 0; i < events.WallImage.Length; i++)
        {
            // The four wall images get no parent, carry the WallImage tag and are kept as assets.
            events.WallImage[i] = Make.Image("WallImage" + i, null);
            events.WallImage[i].gameObject.tag = "WallImage";
            StandIn.KeepAsAsset(events.WallImage[i].gameObject);
        }

        events.titleCallAnim = Make.Anim("TitleCall", canvas);
        // The overlay and the three empty texts all sit under the TitleCall animator's object.
        events.titleCallOverlay = Make.Image("Overlay", events.titleCallAnim.gameObject, false);
        events.titlecallChapter = Make.Text("Chapter", events.titleCallAnim.gameObject, "", false);
        events.titlecallSubTitle = Make.Text("SubTitle", events.titleCallAnim.gameObject, "", false);
        events.titlecallEnd = Make.Text("End", events.titleCallAnim.gameObject, "", false);
        events.startChapter = Make.Obj("StartChapter", canvas);
        Make.Text("Text", events.startChapter);
        Make.Image("LineImage", events.startChapter);

        // A separate credit panel prefab from the one the title scene builds.
        events.CreditPanelPref = Boot.CreditPanelPrefab();
        events.LogoImage = Make.Anim("LogoImage", canvas, false).gameObject;
        events.LogoImage_mini = Make.Anim("LogoImage_mini", canvas);
        events.dateText = Make.Anim("DateText", canvas);
        // DateText carries both its Animator and a Text on the same object.
        events.dateText.gameObject.AddComponent<Text>();
    }

    private static void BuildTalk(GameObject canvas)
    {
        TalkManager talk = new GameObject("TalkManager").AddComponent<TalkManager>();
        // The text window gets its own Canvas component; all seven panels and the history button
        // are its children.
        GameObject window = Make.Obj("TextWindow", canvas, false);
        talk.textWindowCanvas = window.AddComponent<Canvas>();
        talk.bigPanel = Panel("BigPanel", window);
        talk.normalPanel = Panel("NormalPanel", window);
        talk.smallPanel = Panel("SmallPanel", window);
        talk.monologuePanel = Panel("MonologuePanel", window);
        talk.subPanel = Panel("SubPanel", window);
        talk.namePanel = Panel("NamePanel", window);
        talk.subNamePanel = Panel("SubNamePanel", window);
        talk.ViewBackLogButton = Make.Anim("ViewBackLogButton", window, false).gameObject;
        Make.Text("Label", talk.ViewBackLogButton, "History (X)");
        Image aIcon = Make.Image("AButtonIcon", window, false);
        // PushAbehavior is given the same Image that sits on its own object.
        aIcon.gameObject.AddComponent<PushAbehavior>().ButtonIcon = aIcon;
        talk.ViewAButtonIcon = aIcon.gameObject;

        talk.BackLogCanvas = Make.Obj("BackLog", canvas, false);
        Make.Text("Title", talk.BackLogCanvas, "History");
        Make.Path(talk.BackLogCanvas, "Viewport/Content");
        Button close = Make.Button("CloseButton", talk.BackLogCanvas, null, "Close (B)");
        CloseButton closeButton = close.gameObject.AddComponent<CloseButton>();
        closeButton.Frame = close.GetComponent<Image>();
        closeButton.ButtonIcon = Make.Image("BIcon", close.gameObject);
        // Found by the name "CloseButtonLabel", so Make.Button must name its label child after the
        // button. Otherwise Find returns null and GetComponent throws NullReferenceException.
        closeButton.CloseText = close.transform.Find("CloseButtonLabel").GetComponent<Text>();
        talk.CloseBackLogButton = close.gameObject;

        // The history entry prefab is a root object with CharaText and MainText children, kept as
        // an asset.
        talk.BackLogElementPref = Make.Obj("BackLogElement");
        Make.Text("CharaText", talk.BackLogElementPref);
        Make.Text("MainText", talk.BackLogElementPref);
        StandIn.KeepAsAsset(talk.BackLogElementPref);
    }

    private static GameObject Panel(string name, GameObject parent)
    {
        // Each talk panel is a child of parent holding a single Text child named Text.
        GameObject panel = Make.Obj(name, parent, false);
        Make.Text("Text", panel);
        return panel;
    }

    /// <summary>The in-game menu (slide panel, save/load slots, prompt), the floor panel and the
    /// scene fade, as UtilManager drives them.</summary>
    private static void BuildMenu(GameObject canvas)
    {
        UtilManager util = new GameObject("UtilManager").AddComponent<UtilManager>();
        util.MenuBackGroundCanvas = Make.Anim("MenuBackGround", canvas);
        util.BackColorImage_UIOpenPanel = Make.Image("MenuBackColor", canvas, false).gameObject;
        util.BackColorImage_TitleCall = Make.Image("TitleCallBackColor", canvas, false).gameObject;
        util.UIOpenPanel = Make.Anim("UIOpenPanel", canvas).gameObject;

        // The slide panel and the save panel are both tied to bools of this one UIOpenPanel
        // Animator.
        Animator menu = util.UIOpenPanel.GetComponent<Animator>();
        GameObject slide = ShowWhileBools.Add(menu, Make.Obj("SlidePanel", util.UIOpenPanel), "openMenu");
        util.SlidePanelText = Make.Text("MenuTitle", slide, "Menu").gameObject;
        util.SlidePanelTextForCH = Make.Text("MenuTitleCH", slide, "菜单").gameObject;
        util.SlidePanelText.AddComponent<FontLanguageSet>();
        util.InitialButtonGameObjectOnUiPanelSlide = Make.Button("SaveButton", slide, util.PushOpenSavePanelUI, "Save").gameObject;
        Make.Button("LoadButton", slide, util.PushOpenLoadPanelUI, "Load");
        // The Title button passes -1 to PushCheckUI, a value none of the save slots (0 to 7)
        // passes.
        Make.Button("TitleButton", slide, () => util.PushCheckUI(-1), "Title");

        // Built shown: UtilManager.Start collects its buttons before the first Update hides it.
        util.SaveDataPanelGroup = Make.Group("SaveDataPanel", util.UIOpenPanel);
        ShowWhileBools.Add(menu, util.SaveDataPanelGroup.gameObject, "openSavePanel", "openLoadPanel", "titleCall");
        // Starts non-interactable, as CheckPanelGroup does below.
        util.SaveDataPanelGroup.interactable = false;
        util.SavePanelSlotTitle = new Text[8];
        util.SavePanelSlotDate = new Text[8];
        for (int i = 0; i < 8; i++)
        {
            // slot copies i because the lambda captures the variable, not its value. Capturing i
            // itself would make every slot button see 8 once the loop ends.
            int slot = i;
            GameObject button = Make.Button("Slot" + i, util.SaveDataPanelGroup.gameObject, () => util.PushCheckUI(slot)).gameObject;
            // Each slot's Cursor image is given to CellControl as its highlighted object.
            button.AddComponent<CellControl>().highlighted = Make.Image("Cursor", button, false).gameObject;
            util.SavePanelSlotTitle[i] = Make.Text("Title", button);
            // The slot titles use localize id 238, the same id the title scene's load slots use.
            util.SavePanelSlotTitle[i].gameObject.AddComponent<LocalizeTextCom>().localizeId = 238;
            util.SavePanelSlotDate[i] = Make.Text("Date", button);
        }
        // This is Slot0's button, reached as the parent of its Title text.
        util.InitialButtonGameObjectOnSaveDataPanel = util.SavePanelSlotTitle[0].transform.parent.gameObject;
        Make.Button("BackButton", util.SaveDataPanelGroup.gameObject, util.PushCancelOnSavePanel, "Back");

        util.BackColorImage_CheckPanel = Make.Image("CheckBackColor", canvas, false).gameObject;
        util.CheckPanel = Make.Anim("CheckPanel", canvas).gameObject;
        util.CheckPanelGroup = util.CheckPanel.AddComponent<CanvasGroup>();
        util.CheckPanelGroup.interactable = false;
        GameObject prompt = ShowWhileBools.Add(util.CheckPanel.GetComponent<Animator>(), Make.Obj("Window", util.CheckPanel), "openCheckPanel");
        util.CheckPanelText = Make.Text("Text", prompt);
        util.CheckPanelText.gameObject.AddComponent<FontLanguageSet>();
        util.InitialButtonGameObjectOnCheckPanel = Make.Button("OKButton", prompt, util.PushOKButton, "OK").gameObject;
        Make.Button("CancelButton", prompt, () => util.PushCheckUI(0), "Cancel");

        // The floor buttons act on A's release (SelectFloorUI.OnUp); B closes the panel.
        util.SelectFloorPanel = Make.Anim("SelectFloorPanel", canvas);
        // The Floors object is tied to five bools, one per floor layout.
        GameObject floors = ShowWhileBools.Add(util.SelectFloorPanel, Make.Obj("Floors", util.SelectFloorPanel.gameObject), "1_4Open", "1_4_5Open", "1_4_B1Open", "1_4_6_B1Open", "FullOpen");
        Make.Image("AIcon", floors).gameObject.AddComponent<AIconWithElebeter>();
        for (int i = 0; i < 5; i++)
        {
            int floor = i;
            // floor copies i for the same capture reason as the save slots. For example, i = 2
            // builds Floor3, labelled "3F", which calls PushSelectFloorPanel(2).
            Button button = Make.Button("Floor" + (i + 1), floors, null, (i + 1) + "F");
            SelectFloorUI select = button.gameObject.AddComponent<SelectFloorUI>();
            select.ButtonIcon = Make.Image("Cursor", button.gameObject);
            // OnUp is created here so AddListener has an event to add to.
            select.OnUp = new UnityEngine.Events.UnityEvent();
            select.OnUp.AddListener(() => util.PushSelectFloorPanel(floor));
            // Floor1 is the button the floor panel starts on.
            if (i == 0)
            {
                util.InitialButtonGameObjectOnSelectFloor = button.gameObject;
            }
        }
        // 1_4Open's layout holds floors 1 to 4; the others hold a fifth.
        ShowWhileBools.Add(util.SelectFloorPanel, floors.transform.Find("Floor5").gameObject, "1_4_5Open", "1_4_B1Open", "1_4_6_B1Open", "FullOpen");
        util.OverallFadeOutImage = Make.Anim("OverallFadeOut", canvas);
    }

    /// <summary>A blank prefab.</summary>
    private static GameObject Asset(string name)
    {
        // Each such prefab is a root object with only its name, marked with StandIn.KeepAsAsset.
        GameObject go = new GameObject(name);
        StandIn.KeepAsAsset(go);
        return go;
    }
}
