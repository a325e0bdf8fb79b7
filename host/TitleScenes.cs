/*
 * Builds the title-side scenes registered in Boot: Splash, the title screen (Start) and Debug.
 * Each builder creates its objects and hands them to the scene's manager, either through public
 * fields or through Make.Set by field name. In the title, each panel is tied to one of the MainUI
 * Animator's bools with ShowWhileBools.Add, and buttons are wired to the manager's Push methods.
 * Several objects are later found by name, so names given here must stay in step with those
 * lookups. TitleIntro opens the controller guide on a first start, and PageMask hides encyclopedia
 * pages that are out of view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The title-side scenes as their scene files hold them: Splash, Start and Debug.
/// </summary>
public static class TitleScenes
{
    public static void Splash()
    {
        GameObject canvas = Make.Obj("SplashCanvas");
        SplashManager splash = canvas.AddComponent<SplashManager>();
        // Make.Set assigns by field name, so these strings must match SplashManager's fields.
        Make.Set(splash, "room6Img", Logo("Room6Logo", canvas));
        Make.Set(splash, "misatecImg", Logo("MisatecLogo", canvas));
        Make.Set(splash, "NorreLorImg", Logo("NorreLorLogo", canvas));
    }

    private static Image Logo(string name, GameObject parent)
    {
        Image image = Make.Image(name, parent);
        // Each logo starts fully transparent (alpha 0).
        image.color = new Color(1f, 1f, 1f, 0f);
        return image;
    }

    /// <summary>
    /// The title: StartManager, MainUI (Animator) with the top buttons, the load, menu, language,
    /// controller guide, side-story, encyclopedia and sound mode panels, and the credit panel prefab.
    /// </summary>
    public static void Start()
    {
        Boot.Input();
        GameObject canvas = Make.Obj("Canvas");
        canvas.AddComponent<Canvas>();
        StartManager start = Make.Obj("StartManager").AddComponent<StartManager>();
        start.BackImageCanvas = Make.Obj("BackImageCanvas", canvas).AddComponent<Canvas>();
        GameObject mainUI = Make.Obj("MainUI", canvas);
        Animator mainUIAnimator = mainUI.AddComponent<Animator>();
        start.MainUI = mainUI;
        start.stagingObj = Make.Anim("Staging", canvas);
        Make.Text("ChCounsel", mainUI, "抵制不良游戏，拒绝盗版游戏。注意自我保护，谨防受骗上当。适度游戏益脑，沉迷游戏伤身。合理安排时间，享受健康生活。", false);

        // Top buttons: New Game, Side Stories (after a clear), Continue; Menu and Quit. Continue,
        // always shown, ends the top row: Down from it goes to Menu.
        start.TopButtonGroup = Make.Group("TopButtonObj", mainUI);
        GameObject top = start.TopButtonGroup.gameObject;
        Button newGame = TitleButton("Button1", top, start.PushStartGame, "Text1", "New Game");
        Button sideStory = Make.Button("SideStoryButton", top, start.PushOpenSideStoryPanel, "Side Stories");
        // The side-story button starts hidden, and StartManager receives it twice, as SideStoryObj
        // and as SideStoryButton.
        sideStory.gameObject.SetActive(false);
        Button load = TitleButton("Button2", top, start.PushOpenLoadPanel, "Text2", "Continue");
        // Menu sits under its own TopButtonObj2, which Quit then joins by using menu's parent.
        Button menu = TitleButton("Button4", Make.Obj("TopButtonObj2", mainUI), null, "Text4", "Menu");
        Make.Image("Image", menu.gameObject);
        Button quit = Make.Button("QuitButton", menu.transform.parent.gameObject, start.PushQuitButton, "Quit");
        // Only Continue and Menu get explicit links, one in each direction, so Up from Menu
        // returns to Continue.
        load.navigation = new Navigation { selectOnDown = menu };
        menu.navigation = new Navigation { selectOnUp = load };
        start.InitialButtonOnTopButton = newGame.gameObject;
        start.SideStoryObj = sideStory.gameObject;
        start.SideStoryButton = sideStory.gameObject;
        start.SideStoryLine = Make.Image("SideStoryLine", mainUI, false).gameObject;
        start.MenuButton = menu.gameObject;

        // Load panel: 8 slots, each with its title (the empty-slot label when unused) and date.
        start.SaveDataPanelGroup = Make.Group("LoadPanel", mainUI, false);
        start.SaveDataPanelGroup.interactable = false;
        start.SavePanelSlotTitle = new Text[8];
        start.SavePanelSlotDate = new Text[8];
        for (int i = 0; i < 8; i++)
        {
            int slot = i;
            // slot copies i so each button loads its own slot; capturing i would give every button
            // 8.
            Button button = Make.Button("Slot" + i, start.SaveDataPanelGroup.gameObject, () => start.PushLoadGame(slot));
            start.SavePanelSlotTitle[i] = Make.Text("Title", button.gameObject);
            // The same localize id as the Main scene's save slots.
            start.SavePanelSlotTitle[i].gameObject.AddComponent<LocalizeTextCom>().localizeId = 238;
            start.SavePanelSlotDate[i] = Make.Text("Date", button.gameObject);
        }
        // "Slot0" is the name the loop above gave the first slot.
        start.InitialButtonOnSaveDataPanel = start.SaveDataPanelGroup.transform.Find("Slot0").gameObject;

        // Menu panel, in its normal and Chinese forms (the Chinese build has no language choice).
        start.OtherMenuPanelGroup = Make.Group("MenuPanel", mainUI, false);
        start.OtherMenuPanelGroup.interactable = false;
        GameObject normalMenu = Make.Obj("NormalMenu", start.OtherMenuPanelGroup.gameObject, false);
        // The normal menu starts on Language; the Chinese menu has only Controls and Credits.
        start.InitialButtonOnOtherMenuPanel = Make.Button("LanguageButton", normalMenu, start.OpenLanguagePanel, "Language").gameObject;
        Make.Button("ControlsButton", normalMenu, start.PushOpenControllerGuide, "Controls");
        Make.Button("CreditButton", normalMenu, start.PushOpenCreditButton, "Credits");
        GameObject chinaMenu = Make.Obj("ChinaMenu", start.OtherMenuPanelGroup.gameObject, false);
        // ControlButton, NormalMenu and ChinaMenu are set by field name. Two objects named
        // CreditButton exist, one per menu, with the same action.
        Make.Set(start, "ControlButton", Make.Button("ControlButton", chinaMenu, start.PushOpenControllerGuide, "Controls").gameObject);
        Make.Button("CreditButton", chinaMenu, start.PushOpenCreditButton, "Credits");
        Make.Set(start, "NormalMenu", normalMenu);
        Make.Set(start, "ChinaMenu", chinaMenu);

        // Language panel: one LanguageButton per language (each hides itself outside its pub mode).
        GameObject languagePanel = Make.Obj("LanguagePanel", mainUI, false);
        // names is indexed by (int)language, so the Language values must run from 0 to 12 in this
        // order, and each button is named after its enum member.
        string[] names = { "日本語", "English", "简体中文", "Español", "Français", "Русский", "Português", "Italiano", "ไทย", "Deutsch", "Bahasa Indonesia", "한국어", "Türkçe" };
        foreach (Language language in Enum.GetValues(typeof(Language)))
        {
            Button button = Make.Button(language.ToString(), languagePanel, null, names[(int)language]);
            button.gameObject.AddComponent<LanguageButton>().language = language;
        }
        // Needs a Language member named JP, since each button takes its member's name.
        start.InitialButtonOnLanguagePanel = languagePanel.transform.Find("JP").gameObject;

        GameObject guide = ControllerGuide(mainUI);
        // The five top buttons become the side panel's hideList.
        GameObject sidePanel = SideStoryPanel(start, mainUI, new List<Button> { newGame, sideStory, load, menu, quit });
        GameObject encyclopedia = Encyclopedia(mainUI);
        GameObject musicPanel = MusicPanel(start, mainUI);
        start.CreditPanelPref = Boot.CreditPanelPrefab();

        ShowWhileBools.Add(mainUIAnimator, start.SaveDataPanelGroup.gameObject, "openLoadPanel");
        ShowWhileBools.Add(mainUIAnimator, start.OtherMenuPanelGroup.gameObject, "openMenuPanel");
        ShowWhileBools.Add(mainUIAnimator, guide, "OpenControllerGuide");
        ShowWhileBools.Add(mainUIAnimator, sidePanel, "OpenSideStoryPanel");
        ShowWhileBools.Add(mainUIAnimator, encyclopedia, "OpenEncyclopedia");
        ShowWhileBools.Add(mainUIAnimator, musicPanel, "OpenSoundMode");
        // TitleIntro is added last and is given the same StartManager.
        mainUI.AddComponent<TitleIntro>().start = start;
    }

    /// <summary>A top button whose label sits at BUTTON/TEXTNAME, as the title's Find paths expect.</summary>
    private static Button TitleButton(string name, GameObject parent, UnityAction onClick, string textName, string label)
    {
        Button button = Make.Button(name, parent, onClick);
        Make.Text(textName, button.gameObject, label).gameObject.AddComponent<FontLanguageSet>();
        return button;
    }

    private static GameObject ControllerGuide(GameObject mainUI)
    {
        GameObject guide = Make.Obj("ControllerGuide", mainUI, false);
        List<ControllerGuidePanel> panels = new List<ControllerGuidePanel>();
        // Three guide panels, JP, EN and CH, each named from the enum, as in "GuideEN".
        // guidePanelList is then set by field name.
        panels.Add(GuidePanel(guide, Language.JP, "Aボタン：決定　Bボタン：もどる　十字キー／スティック：移動"));
        panels.Add(GuidePanel(guide, Language.EN, "A: OK   B: Back   D-pad / stick: Move"));
        panels.Add(GuidePanel(guide, Language.CH, "A键：确定　B键：返回　方向键／摇杆：移动"));
        Make.Set(guide.AddComponent<ControlGuide>(), "guidePanelList", panels);
        return guide;
    }

    private static ControllerGuidePanel GuidePanel(GameObject guide, Language language, string text)
    {
        GameObject panel = Make.Obj("Guide" + language, guide, false);
        Make.Text("Text", panel, text);
        ControllerGuidePanel guidePanel = panel.AddComponent<ControllerGuidePanel>();
        guidePanel.panelLanguage = language;
        return guidePanel;
    }

    /// <summary>
    /// The side-story panel: Element1-13 (DLCItem; 2-13 show only once read), the next-episode
    /// entry (DLCItemAlpha), and the encyclopedia and sound mode buttons.
    /// </summary>
    private static GameObject SideStoryPanel(StartManager start, GameObject mainUI, List<Button> topButtons)
    {
        GameObject panel = Make.Obj("SideStoryPanel", mainUI, false);
        start.SideStoryPanel = panel;
        start.SideStoryPanelGroup = panel.AddComponent<CanvasGroup>();
        GameObject content = Make.Path(panel, "ScrollViewUnder/Viewport/Content");
        // The content and every entry in it carry the UnderLaw tag.
        content.tag = "UnderLaw";
        SideStoryMenu menu = panel.AddComponent<SideStoryMenu>();
        menu.hideList = topButtons;
        // A single ScrollControl, placed on the content object.
        menu.scrollList = new List<ScrollControl> { content.AddComponent<ScrollControl>() };
        Button encyclopedia = Make.Button("EncyclopediaButton", panel, start.PushOpenEncyclopedia, "Encyclopedia");
        start.SoundModeButtonObject = Make.Button("SoundModeButton", panel, start.PushOpenSoundMode, "Sound Mode").gameObject;
        for (int n = 1; n <= 13; n++)
        {
            // n = 1 gives 100 + 9900 = 10000, n = 6 gives 10500, n = 7 gives 700 + 10000 = 10700,
            // and n = 13 gives 11300, so 10600 is never produced. code is declared inside the loop
            // body, so each lambda keeps its own value.
            int code = n * 100 + (n <= 6 ? 9900 : 10000);
            Button element = Make.Button("Element" + n, content, () => start.PushEPSSGame(code), "Episode " + n);
            DLCItem item = element.gameObject.AddComponent<DLCItem>();
            item.EpisodeNo = n;
            // Only Episode 1 starts visible.
            item.Invisible = n > 1;
            item.LockPanel = LockPanel(element.gameObject);
            // The "Read" label is the one object given to ShouldDestroiedObj.
            item.ShouldDestroiedObj = new GameObject[] { Make.Text("Read", element.gameObject, "Read").gameObject };
            Episode(element, encyclopedia);
        }
        // The next-episode entry has no click action of its own.
        Button next = Make.Button("NextEpisode", content, null, "Next episode");
        DLCItemAlpha alpha = next.gameObject.AddComponent<DLCItemAlpha>();
        alpha.LockPanel = LockPanel(next.gameObject);
        alpha.EPText = Make.Text("EPText", next.gameObject);
        Episode(next, encyclopedia);
        // Up from the encyclopedia button goes to Element1, found by the name the loop gave it.
        encyclopedia.navigation = new Navigation { selectOnUp = content.transform.Find("Element1").GetComponent<Button>() };
        return panel;
    }

    /// <summary>An episode entry: a ScrollControl cell (its tag), Down goes to the buttons below.</summary>
    private static void Episode(Button entry, Button below)
    {
        entry.gameObject.tag = "UnderLaw";
        // A new Navigation replaces any earlier navigation on the entry.
        entry.navigation = new Navigation { selectOnDown = below };
    }

    private static GameObject LockPanel(GameObject entry)
    {
        GameObject lockPanel = Make.Obj("LockPanel", entry);
        lockPanel.AddComponent<Image>();
        lockPanel.AddComponent<Button>();
        // The "Locked" Text sits inside an Image child of the lock panel, which itself holds an
        // Image and a Button.
        Make.Text("Text", Make.Image("Image", lockPanel).gameObject, "Locked");
        return lockPanel;
    }

    /// <summary>The encyclopedia: 57 pages side by side, moved a page at a time by VerticalScrollControl.</summary>
    private static GameObject Encyclopedia(GameObject mainUI)
    {
        GameObject encyclopedia = Make.Obj("Encyclopedia", mainUI, false);
        GameObject pages = Make.Path(encyclopedia, "Viewport/Pages");
        pages.AddComponent<VerticalScrollControl>();
        for (int i = 0; i <= 56; i++)
        {
            // Page i + 1 sits at x = 858 * i, so Page3 is at 1716; i from 0 to 56 gives 57 pages.
            Make.Text("Page" + (i + 1), pages, "Encyclopedia page " + (i + 1) + " / 57").transform.localPosition = new Vector3(858f * i, 0f, 0f);
        }
        // PageMask goes on the Viewport, the parent of Pages, and watches the Pages transform.
        pages.transform.parent.gameObject.AddComponent<PageMask>().content = pages.transform;
        return encyclopedia;
    }

    /// <summary>Sound mode: a button per track calling SoundModeButton(i), and the track's credits.</summary>
    private static GameObject MusicPanel(StartManager start, GameObject mainUI)
    {
        GameObject music = Make.Obj("MusicPanel", mainUI, false);
        foreach (string field in new string[] { "Artist", "Title", "License" })
        {
            // Each of Body/Artist, Body/Title and Body/License gets a Text1 caption with its field
            // name. Artist and Title then get a Text2, and License a Text.
            Make.Text("Text1", Make.Path(music, "Body/" + field), field);
        }
        Make.Text("Text2", Make.Path(music, "Body/Artist"));
        Make.Text("Text2", Make.Path(music, "Body/Title"));
        Make.Text("Text", Make.Path(music, "Body/License"));
        GameObject list = Make.Path(music, "List/Viewport/Content");
        list.tag = "SoundMode";
        list.AddComponent<SoundModeScrollControl>();
        for (int i = 1; i <= ConstUtil.BGM.BGM_TITLE.Length; i++)
        {
            int track = i;
            // Track i is labelled BGM_TITLE[i - 1] and calls SoundModeButton(i), so Track1 shows
            // the first title and passes 1. track copies i for the lambda.
            Make.Button("Track" + i, list, () => start.SoundModeButton(track), ConstUtil.BGM.BGM_TITLE[i - 1]).gameObject.tag = "SoundMode";
        }
        // "Track1" is the name the loop gave the first track. With no titles, Find returns null
        // and .gameObject throws.
        start.InitialButtonOnSoundMode = list.transform.Find("Track1").gameObject;
        return music;
    }

    /// <summary>The debug scene: TestData with its text and buttons.</summary>
    public static void Debug()
    {
        Boot.Input();
        GameObject canvas = Make.Obj("DebugCanvas");
        canvas.AddComponent<Canvas>();
        TestData test = canvas.AddComponent<TestData>();
        test.debugText = Make.Text("DebugText", canvas);
        GameObject buttons = Make.Obj("Buttons", canvas);
        test.initialButton = Make.Button("LoadMaster", buttons, test.onLoadMaster, "Load master data").gameObject;
        Button click = Make.Button("Click", buttons, null, "Click");
        // The listener is added after Make.Button returns because the lambda uses click itself,
        // which is not yet assigned while Make.Button's arguments are evaluated.
        click.onClick.AddListener(() => test.onClickButton(click.gameObject));
        Make.Button("Delete", buttons, test.ondelhoge, "Delete");
        Make.Button("Title", buttons, test.onStartMove, "Back to title");
    }
}

/// <summary>
/// Plays the part of the title's intro: once the title is up (its first frame, after
/// StartManager.Start has read the save), on the first start it opens the controller guide.
/// </summary>
public class TitleIntro : MonoBehaviour
{
    public StartManager start;

    private void Update()
    {
        // CurrentState.FirstTimeStart is read only on this single Update.
        if (CurrentState.FirstTimeStart)
        {
            start.PushOpenControllerGuide();
        }
        // Disabled after its first Update whatever the flag, so the guide opens at most once each
        // time the title loads.
        enabled = false;
    }
}

/// <summary>Plays the part of the encyclopedia viewport's mask: only the page in view shows its text.</summary>
public class PageMask : MonoBehaviour
{
    public Transform content;

    private void Update()
    {
        foreach (Transform page in content)
        {
            // 429 is half the 858 page spacing, so when Pages is offset by a whole number of
            // pages, exactly one page shows. For example, with content x = -1716, Page3 at 1716
            // sums to 0 and shows, while Page2 at 858 sums to -858 and hides. Every child of
            // content needs a Text, or this line throws.
            page.GetComponent<Text>().enabled = Math.Abs(page.localPosition.x + content.localPosition.x) < 429f;
        }
    }
}
