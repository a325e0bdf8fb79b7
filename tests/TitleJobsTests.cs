/*
 * Drives the game host with scripts of button names, "wait" seconds and "screen" dumps, then
 * checks the text it prints for each title-scene feature. The shared script prefixes bring the
 * host to a known point before a test appends its own steps, so their waits must still cover the
 * host's timings. A save directory passed to RunIn carries what one run wrote into the next.
 * Command-line options choose the system language, the publisher build, the Steam language or the
 * debug build. The tests read the first "screen" snapshot at index 1 of Screens.
 */
using System.Linq;
using Xunit;

/// <summary>
/// The splash, the title and its panels, played through the host as a user plays
/// them: taps and waits, then what the screen, the save or the log shows.
/// </summary>
public class TitleJobsTests
{
    // The splash takes about 9.3 s before the title loads; on a first start the controller guide
    // opens by itself 1.5 s later, and B closes it.
    private const string Title = "wait 11\nB\nwait 1.5\n";

    // A cleared save's title (no first start) → Down to Side Stories → open; usable after 2 s.
    private const string SideStories = "wait 10\nDown\nA\nwait 3\n";

    /// <summary>
    /// Opens the menu from the title (Down twice, then A) and picks its first entry, the language
    /// panel. Title buttons are ordered New Game, Continue, Menu, Quit, and menu entries Language,
    /// Controls, Credits, which the other scripts rely on.
    /// </summary>
    private const string MenuLanguagePanel = Title + "Down\nDown\nA\nwait 1\nA\nwait 1\n";

    [Fact]
    public void SplashGivesWayToTheTitleWithNewGameSelected()
    {
        // The first dump at 8 s falls inside the roughly 9.3 s splash, where the logo is mid-fade
        // and the regex needs an alpha strictly between 0 and 1. The second dump at 10 s falls
        // after the title has loaded.
        string[] screens = HostRun.Screens(HostRun.Run("wait 8\nscreen\nwait 2\nscreen\n"));
        string screen = screens[2];

        Assert.StartsWith("Splash", screens[1]);
        Assert.Matches("image SplashCanvas/Room6Logo alpha 0\\.\\d+\n", screens[1]);
        Assert.StartsWith("Start", screen);
        Assert.Contains("selected: Canvas/MainUI/TopButtonObj/Button1", screen);
        Assert.Contains("Button1/Text1: New Game", screen);
        Assert.Contains("audio SoundManager: bgm3 volume 1 playing", screen);
    }

    [Fact]
    public void NewGameFadesOutAndLoadsMain()
    {
        // One second after A the black fade is still playing; two more seconds are enough for Main
        // to have loaded.
        string[] screens = HostRun.Screens(HostRun.Run(Title + "A\nwait 1\nscreen\nwait 2\nscreen\n"));

        Assert.Contains("anim Canvas/Staging: [FadeOut_Black]", screens[1]);
        Assert.StartsWith("Main", screens[2]);
    }

    [Fact]
    public void ContinueLoadsAUsedSlotAndAnEmptySlotDoesNothing()
    {
        // Only slot id 1 is used, so Slot0 must render "No Data". lastGameSection 1 and
        // lastGameChapter 2 are the values checked in the save file after loading.
        string save = HostRun.SaveDirWith("{\"readDataOnDLC\":{\"language\":1},\"saveSlots\":[{\"id\":1,\"useData\":true,\"titleText\":\"Chapter 2\",\"dateText\":\"2024/05/01\",\"lastGameSection\":1,\"lastGameChapter\":2,\"lastPlayerX\":3,\"lastPlayerY\":4,\"lastMapId\":109}]}");

        // A on the empty Slot0 must leave the title in place (screens[2] still "Start"); Down then
        // A on Slot1 loads Main.
        string[] screens = HostRun.Screens(HostRun.RunIn(save, Title + "Down\nA\nwait 1\nscreen\nA\nwait 3\nscreen\nDown\nA\nwait 3\nscreen\n"));

        Assert.Contains("LoadPanel/Slot0/Title: No Data", screens[1]);
        Assert.Contains("LoadPanel/Slot1/Title: Chapter 2", screens[1]);
        Assert.Contains("LoadPanel/Slot1/Date: 2024/05/01", screens[1]);
        Assert.StartsWith("Start", screens[2]);
        Assert.StartsWith("Main", screens[3]);
        // Loading a slot writes its section and chapter back to the save under PascalCase keys.
        Assert.Contains("\"LastGameSection\":1,\"LastGameChapter\":2", HostRun.SaveFile(save));
    }

    [Fact]
    public void LanguageComesFromTheMenuTheBuildTheSteamClientOrTheSystem()
    {
        // Menu → Language → 简体中文 (JP, EN, CH): the title reloads in Chinese, and so does the next start.
        string save = HostRun.NewSaveDir();
        // The third language entry is Chinese, since the order is JP, EN, CH. The second run gives
        // no input on the same save, so the Chinese title can only come from the stored choice.
        Assert.Contains("Button1/Text1: 新游戏", HostRun.RunIn(save, MenuLanguagePanel + "Down\nDown\nA\nwait 4\nscreen\n"));
        Assert.Contains("Button1/Text1: 新游戏", HostRun.RunIn(save, "wait 10\nscreen\n"));

        // A German system: a new game runs its opening, map title and monologue, in German.
        string german = HostRun.Run(Title + "A\nwait 7\nscreen\n", "--language", "German");
        Assert.Contains("map: Bahnhofshalle", german);
        Assert.Contains("MonologuePanel/Text: Die Bahnhofshalle.", german);

        // The JP_EN build lists English but no Chinese entry at all.
        string japaneseAndEnglish = HostRun.Run(MenuLanguagePanel + "screen\n", "--pub", "JP_EN");
        Assert.Contains("LanguagePanel/EN/ENLabel: English", japaneseAndEnglish);
        Assert.DoesNotContain("LanguagePanel/CH", japaneseAndEnglish);

        // Each source by itself (the CH build, the Steam "schinese" language, a Japanese system)
        // is enough to pick the language.
        Assert.Contains("Button1/Text1: 新游戏", HostRun.Run(Title + "screen\n", "--pub", "CH"));
        Assert.Contains("Button1/Text1: 新游戏", HostRun.Run(Title + "screen\n", "--steam", "schinese"));
        Assert.Contains("Slot0/Title: データなし", HostRun.Run(Title + "Down\nA\nwait 1\nscreen\n", "--language", "Japanese"));
    }

    [Fact]
    public void ControllerGuideOpensByItselfOnTheFirstStartAndLaterFromTheMenu()
    {
        string save = HostRun.NewSaveDir();

        // No Title prefix here, because this test checks the first-start guide itself; after B the
        // title button is selected again and the save records FirstTimeStart with value1 0.
        string[] first = HostRun.Screens(HostRun.RunIn(save, "wait 11\nscreen\nB\nwait 1.5\nscreen\n"));
        Assert.Contains("ControllerGuide/GuideEN/Text: A: OK", first[1]);
        Assert.DoesNotContain("ControllerGuide", first[2]);
        Assert.Contains("selected: Canvas/MainUI/TopButtonObj/Button1", first[2]);
        Assert.Contains("\"id\":3,\"title\":\"FirstTimeStart\",\"value1\":0", HostRun.SaveFile(save));

        // On the second start the guide must not open by itself, so the script opens it through
        // Menu → Controls; closing it returns to the open menu with ControlsButton selected.
        string[] next = HostRun.Screens(HostRun.RunIn(save, "wait 10\nDown\nDown\nA\nwait 1\nDown\nA\nwait 1\nscreen\nB\nwait 1.5\nscreen\n"));
        Assert.Contains("ControllerGuide/GuideEN/Text: A: OK", next[1]);
        Assert.DoesNotContain("ControllerGuide", next[2]);
        Assert.Contains("anim Canvas/MainUI: openMenuPanel\n", next[2]);
        Assert.Contains("selected: Canvas/MainUI/MenuPanel/NormalMenu/ControlsButton", next[2]);
    }

    [Fact]
    public void CreditsOpenFromTheMenuAndCloseWithB()
    {
        // Credits is the third menu entry; B destroys the instantiated panel and gives the
        // selection back to CreditButton.
        string[] screens = HostRun.Screens(HostRun.Run(Title + "Down\nDown\nA\nwait 1\nDown\nDown\nA\nwait 0.5\nscreen\nB\nwait 0.5\nscreen\n"));

        Assert.Contains("CreditPanel(Clone)/Viewport/Content/Element1: Credits", screens[1]);
        Assert.Contains("CreditPanel(Clone)/CloseButton/Text: B Close", screens[1]);
        Assert.DoesNotContain("CreditPanel", screens[2]);
        Assert.Contains("selected: Canvas/MainUI/MenuPanel/NormalMenu/CreditButton", screens[2]);
    }

    [Fact]
    public void SideStoryEpisodeStartsAndReturnsToTheRestoredPanel()
    {
        // Episode 1 unread (shown locked), 2 unread (hidden), 3 read.
        string output = HostRun.RunIn(HostRun.ClearedSave(3), SideStories + "screen\nA\nwait 8\nA\nwait 1\nA\nwait 6\nscreen\n");

        string[] screens = HostRun.Screens(output);
        Assert.Contains("Content/Element1/LockPanel/Image/Text: Locked", screens[1]);
        Assert.Contains("Content/Element3/Read: Read", screens[1]);
        Assert.DoesNotContain("Element2", screens[1]);
        Assert.Contains("☆PushEPSSGame 10000", output);
        Assert.StartsWith("Start", screens.Last());
        Assert.Contains("selected: Canvas/MainUI/SideStoryPanel/ScrollViewUnder/Viewport/Content/Element1", screens.Last());
        Assert.Contains("Content/Element1/Read: Read", screens.Last());
        Assert.Contains("Content/NextEpisode/EPText: EP2", screens.Last());
    }

    [Fact]
    public void EncyclopediaTurnsPagesWithLeftAndRightAndItsLastPageUnlocksTheAchievement()
    {
        // The earlier Right, Right, Left leaves page 2 showing; 55 more turns reach page 2 + 55 =
        // 57, the last page.
        string turns = string.Concat(Enumerable.Repeat("Right\nwait 0.3\n", 55));

        string output = HostRun.RunIn(HostRun.ClearedSave(), SideStories + "Down\nA\nwait 1\nRight\nwait 0.3\nRight\nwait 0.3\nLeft\nwait 0.3\nscreen\n" + turns + "screen\n", "--steam", "english");

        string[] screens = HostRun.Screens(output);
        Assert.Contains("Pages/Page2: Encyclopedia page 2 / 57", screens[1]);
        Assert.DoesNotContain("Pages/Page1:", screens[1]);
        Assert.Contains("Pages/Page57: Encyclopedia page 57 / 57", screens[2]);
        Assert.Contains("achievement: complete_encyclopedia", output);
    }

    [Fact]
    public void SoundModePlaysTheChosenTrackAndShowsItsArtistTitleAndLicence()
    {
        // Sound mode is the third Side Stories entry; one Down selects track 2, and A plays bgm2
        // with that track's credits.
        string screen = HostRun.RunIn(HostRun.ClearedSave(), SideStories + "Down\nDown\nA\nwait 1\nDown\nwait 0.3\nA\nwait 0.5\nscreen\n");

        Assert.Contains("MusicPanel/Body/Artist/Text2: Artist 2", screen);
        Assert.Contains("MusicPanel/Body/Title/Text2: Track 2", screen);
        Assert.Contains("MusicPanel/Body/License/Text: CC BY 4.0", screen);
        Assert.Contains("audio SoundManager: bgm2 volume 1 playing", screen);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        // Quit is the fourth title button; the trailing "screen" step never prints a dump because
        // the host has already exited.
        string output = HostRun.Run(Title + "Down\nDown\nDown\nA\nscreen\n");

        Assert.EndsWith("quit\n", output);
        Assert.DoesNotContain("== scene", output);
    }

    [Fact]
    public void StartingTheLastUnreadEpisodeUnlocksTheSteamAchievementForAllEpisodes()
    {
        // Range(2, 28) marks episodes 2 through 29 as read, which leaves episode 1 as the only
        // unread one, and it is the first entry A starts.
        int[] others = Enumerable.Range(2, 28).ToArray();

        string output = HostRun.RunIn(HostRun.ClearedSave(others), SideStories + "A\nwait 1\n", "--steam", "english");

        Assert.Contains("achievement: complete_dlc", output);
    }

    [Fact]
    public void DebugBuildOpensDebugWithLAndRShowsMasterDataAndZRSpeedsUpTheGame()
    {
        // In the debug build L+R opens the debug panel, which must show the event-flow master
        // data. The final "ZR 0.2" step has to log the speed-up message.
        string output = HostRun.Run(Title + "L+R\nwait 0.5\nA\nwait 0.2\nscreen\nDown\nDown\nDown\nA\nwait 1\nA\nwait 3\nZR 0.2\n", "--debug");

        string screen = HostRun.Screens(output)[1];
        Assert.StartsWith("Debug", screen);
        Assert.Contains("DebugCanvas/DebugText: ---------EventFlow--------\\n91 -109 3", screen);
        Assert.Contains("ゲームスピード加速1.1", output);
    }
}
