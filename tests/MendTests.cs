/*
 * Short tests, each after InProcess.Reset building only the objects one behaviour touches and
 * driving frames with StandIn.RunFrame. They cover language line spacing, DLC episode entries,
 * chapter title text, scroll selection, layer events, colour tiles, queued A* walks, parsing under
 * another culture, BGM fades, the debug grid, talk font size and title focus. The helpers build
 * objects under the names the tested scripts are given or look for, such as LockPanel, its Image
 * child and ElementN.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The slips mended in the first commit's files, each where a test can fail on it.</summary>
[Collection("Engine")]
public class MendTests
{
    [Fact]
    public void TurkishTakesItsOwnLineSpacing()
    {
        InProcess.Reset();
        NonDestoryManager manager = NonDestoryManager.Instance;
        manager.lineSpacingKO = 1.2f;
        manager.lineSpacingTU = 0.9f;

        // Turkish must read its own field, 0.9, not Korean's 1.2.
        Assert.Equal(0.9f, manager.GetLanguageLineSpacing(Language.TU));
        Assert.Equal(1.2f, manager.GetLanguageLineSpacing(Language.KO));
    }

    /// <summary>
    /// A DLCItem named ElementN whose LockPanel carries an Image and a Button and an Image child,
    /// and with nothing to destroy.
    /// </summary>
    private static DLCItem Episode(int episodeNo)
    {
        GameObject lockPanel = new GameObject("LockPanel");
        lockPanel.AddComponent<Image>();
        lockPanel.AddComponent<Button>();
        new GameObject("Image").transform.SetParent(lockPanel.transform, false);
        DLCItem item = new GameObject("Element" + episodeNo).AddComponent<DLCItem>();
        item.EpisodeNo = episodeNo;
        item.LockPanel = lockPanel;
        item.ShouldDestroiedObj = new GameObject[0];
        return item;
    }

    [Fact]
    public void LockedEpisode18WaitsForEpisode9()
    {
        InProcess.Reset();
        int[] dlc = DataManager.sv.readDataOnDLC.DLC1;
        dlc[18] = (int)DLCOpenFlag.Locked;
        dlc[8] = (int)DLCOpenFlag.Already;
        DLCItem hidden = Episode(18);
        StandIn.RunFrame();
        // == null uses the engine's destroyed-object check, so it is true once the item was
        // destroyed during the frame.
        Assert.True(hidden == null);

        // With index 8 opened the item is destroyed; opening index 9 keeps it and removes its lock
        // image.
        dlc[9] = (int)DLCOpenFlag.Already;
        DLCItem shown = Episode(18);
        StandIn.RunFrame();
        Assert.False(shown == null);
        Assert.Null(shown.LockPanel.transform.Find("Image"));
    }

    [Fact]
    public void PackBFreesTheLatestEpisodeEntry()
    {
        InProcess.Reset();
        int[] dlc = DataManager.sv.readDataOnDLC.DLC1;
        dlc[1] = (int)DLCOpenFlag.Already;
        // With index 1 opened and PackB owned, the entry must show EP2 and drop its lock panel in
        // one frame.
        DataManager.sv.readDataOnDLC.PackB = true;
        GameObject entry = new GameObject("DLCItemAlpha");
        entry.AddComponent<Button>();
        DLCItemAlpha alpha = entry.AddComponent<DLCItemAlpha>();
        alpha.LockPanel = new GameObject("LockPanel");
        alpha.EPText = new GameObject("EPText").AddComponent<Text>();

        StandIn.RunFrame();

        Assert.Equal("EP2", alpha.EPText.text);
        Assert.True(alpha.LockPanel == null);
    }

    /// <summary>
    /// A player and an event manager whose three title-call Texts are set, so title-call events
    /// have somewhere to write.
    /// </summary>
    private static EventManager TitleCallEvents()
    {
        GameObject player = new GameObject("Player");
        player.AddComponent<MapObject>();
        player.AddComponent<Player>();
        EventManager events = new GameObject("EventManager").AddComponent<EventManager>();
        events.titlecallChapter = new GameObject("Chapter").AddComponent<Text>();
        events.titlecallSubTitle = new GameObject("SubTitle").AddComponent<Text>();
        events.titlecallEnd = new GameObject("End").AddComponent<Text>();
        return events;
    }

    [Fact]
    public void AChapterTitleRewritesOnlyItsFirstNumber()
    {
        InProcess.Reset();
        EventManager events = TitleCallEvents();
        events.CreateEventNodeClass(7, 1);
        // Of the text after "1:", only the first number, 007, becomes 7; the 12 stays as written.
        events.AddTitleCallEvent(7, 0, "1:Part 007 of 12");

        events.ExecuteNewEventNode(7);

        Assert.Equal("Part 7 of 12", events.titlecallSubTitle.text);
    }

    [Fact]
    public void TheUnderLawScrollSelectsItsSecondToLastCell()
    {
        InProcess.Reset();
        ControllerManager controller = Boot.Input();
        // The flag and name are set as a controller would leave them; after 20 frames the UnderLaw
        // scroll selects Element2, the second of three cells, and clears both.
        controller.notOpen = true;
        controller.lastObjName = "Element3";
        GameObject content = new GameObject("Content");
        content.AddComponent<RectTransform>();
        content.tag = "UnderLaw";
        content.AddComponent<ScrollControl>();
        GameObject[] cells = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            cells[i] = new GameObject("Element" + (i + 1));
            cells[i].AddComponent<RectTransform>();
            cells[i].tag = "UnderLaw";
            cells[i].transform.SetParent(content.transform, false);
        }

        Frames(20);

        Assert.Same(cells[1], EventSystem.current.currentSelectedGameObject);
        Assert.False(controller.notOpen);
        Assert.Null(controller.lastObjName);
    }

    /// <summary>
    /// A MapManager whose four hex prefabs are set by field name and kept as assets, over a 3 by 1
    /// layer.
    /// </summary>
    private static MapManager Map()
    {
        MapManager map = new GameObject("MapManager").AddComponent<MapManager>();
        foreach (string hex in new[] { "blackHex", "whiteHex", "blueHex", "yellowHex" })
        {
            GameObject prefab = new GameObject(hex);
            StandIn.KeepAsAsset(prefab);
            Make.Set(map, hex, prefab);
        }
        map.layer = new Layer2D(3, 1);
        return map;
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            StandIn.RunFrame();
        }
    }

    [Fact]
    public void ALayerEventOver10000RunsTheObjectsOwnEventWhenItsTenthIsNotRegistered()
    {
        InProcess.Reset();
        MapManager map = Map();
        EventManager events = TitleCallEvents();
        MapObject piece = new GameObject("Piece").AddComponent<MapObject>();
        piece.isCharacter = false;
        // Object 10050 is not a character; event 10050 is registered but its tenth, 1005, is not,
        // so ExecuteLayerEvent must run the object's own event, whose title lands in the subtitle.
        map.objDic.Add(10050, piece);
        events.CreateEventNodeClass(10050, 1);
        events.AddTitleCallEvent(10050, 0, "1:Part 5");

        map.ExecuteLayerEvent(10050);

        Assert.Equal("Part 5", events.titlecallSubTitle.text);
    }

    [Fact]
    public void TheColorGameTilesAreAllRemovedTogether()
    {
        InProcess.Reset();
        MapManager map = Map();
        DataManager.sv.readData.LastGameSection = 430;
        map.SetColorTile(0, 0);
        map.SetColorTile(1, 0);

        // After DestroyColorTiles and one frame, nothing tagged destroy may remain from either
        // cell.
        map.DestroyColorTiles();
        StandIn.RunFrame();

        Assert.Empty(GameObject.FindGameObjectsWithTag("destroy"));
    }

    [Fact]
    public void AQueuedWalkWithNoPathLeavesTheWalkerFreeForTheNext()
    {
        InProcess.Reset();
        StandIn.Build(MainScene.Build);
        Frames(60);
        MapObject walker = Player.Instance.mapObject;
        Point2 start = walker.currentGridPosition;
        walker.PreMoveUsingAStar(new Point2(start.x, start.y - 2));
        // The first walk goes two tiles up; the second, queued to 0,0, has no path.
        walker.PreMoveUsingAStar(new Point2(0, 0));
        Frames(30);

        Assert.Equal(MapObject.eStatus.Idle, walker.state);
        Assert.False(walker.PlayerAnim.bools["beMove"]);
        // Idle with beMove off is not enough: a later walk one right and one up must still move
        // the walker.
        walker.PreMoveUsingAStar(new Point2(start.x + 1, start.y - 1));
        Frames(30);
        Assert.Equal(start.x + 1, walker.currentGridPosition.x);
    }

    [Fact]
    public void EventMovesReadDotDecimalsUnderACommaLocale()
    {
        InProcess.Reset();
        MapManager map = Map();
        MapObject piece = new GameObject("Piece").AddComponent<MapObject>();
        piece.objId = 1009;
        CultureInfo culture = CultureInfo.CurrentCulture;
        // de-DE uses a comma as decimal separator, so "0.5" reads differently under culture-bound
        // parsing; the culture is restored in finally.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            piece.StartCoroutine(piece.MoveOnEvent2(new List<string> { "1:0.5" }));
            Frames(20);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }

        // The piece must be destroyed within the 20 frames.
        Assert.True(piece == null);
    }

    [Fact]
    public void AFadedOutTrackComesBackAtThePlayersVolume()
    {
        InProcess.Reset();
        SoundManager sound = SoundManager.Instance;
        sound.InitializeSoundManager();
        sound.StopBGM();
        sound.SetVolume(0.5f);
        sound.StartBGM(0);
        sound.StartBGM(1);
        Frames(45);
        sound.StartBGM(2);
        // Volume 0.5, track 0 then 1, and after a 45-frame fade track 2; the main source must hold
        // BGM[2] at 0.5, the player's volume, not 1. Stop and volume 1 are set back at the end.
        Frames(45);

        AudioSource playing = sound.GetComponent<AudioSource>();
        Assert.Same(sound.BGM[2], playing.clip);
        Assert.Equal(0.5f, playing.volume);
        sound.StopBGM();
        sound.SetVolume(1f);
    }

    [Fact]
    public void TheDebugGridDrawsElevatorTile999White()
    {
        InProcess.Reset();
        MapManager map = Map();
        map.layer.Set(0, 0, 999);
        map.layer.Set(1, 0, 101);
        map.layer.Set(2, 0, 1);

        // SetDebugTile is private, so it is reached by reflection.
        typeof(MapManager).GetMethod("SetDebugTile", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(map, null);

        // Two of the three tiles, elevator tile 999 among them, must be drawn as whiteHex clones.
        Assert.Equal(2, CountChildren("whiteHex(Clone)"));
    }

    /// <summary>
    /// Counts children by name under the first object tagged destroy; if there is none, the index
    /// throws.
    /// </summary>
    private static int CountChildren(string name)
    {
        int count = 0;
        foreach (Transform child in GameObject.FindGameObjectsWithTag("destroy")[0].transform)
        {
            if (child.gameObject.name == name) count++;
        }
        return count;
    }

    [Fact]
    public void LongTextsShrinkTheTalkFontOnlyOnce()
    {
        InProcess.Reset();
        DataManager.sv.readDataOnDLC.language = Language.EN;
        StandIn.Build(MainScene.Build);
        StandIn.RunFrame();
        TalkManager talk = TalkManager.Instance;
        Text text = talk.normalPanel.transform.Find("Text").GetComponent<Text>();
        int size = text.fontSize;
        // 150 characters counts as long; starting the same talk twice must scale the font by 0.8
        // once, so 30 gives 24, not (int)(24 * 0.8) = 19.
        string[] longText = { new string('a', 150) };

        talk.StartTalk(longText, "Mira");
        talk.StartTalk(longText, "Mira");

        Assert.Equal((int)(size * 0.8f), text.fontSize);
    }

    [Fact]
    public void TheTitleReachedFromAnEpisodeLeavesTheFocusToTheRestoredPanel()
    {
        InProcess.Reset();
        // SS set as when arriving from an episode: after one frame the title shows the side-story
        // panel, the focus is not the top button, and SS is cleared.
        CurrentState.SS = true;
        StandIn.Build(TitleScenes.Start);

        StandIn.RunFrame();

        Assert.NotSame(StartManager.Instance.InitialButtonOnTopButton, EventSystem.current.currentSelectedGameObject);
        Assert.Equal(StartManager.eUiStatus.OpenSideStoryPanel, StartManager.Instance.UiStatus);
        Assert.False(CurrentState.SS);
    }
}
