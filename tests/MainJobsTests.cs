/*
 * End-to-end tests that play the game through HostRun with a script of newline-separated commands:
 * key presses such as A, B, X, Y, Plus, directions and MoveH, "wait" in seconds, and "screen" to
 * dump the scene. Script pieces are joined, so each must leave the game where the next piece
 * expects it, and the waits set which moment each screen catches. Assertions read the dumped
 * screens from the end (screens[^1] is the last "screen" command), the saved JSON read from the
 * run's save directory, or the raw log. RunIn reuses a directory across runs; Run starts afresh.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The main game played through the host as a user plays it: a new game
/// from the title, then walks, taps and the menu; asserts on the screen, the save and the log.
/// </summary>
public class MainJobsTests
{
    // Title (the first start's controller guide closed) → new game; the entry event (fade in,
    // BGM 1, monologue) read and closed: idle on (5,5).
    private const string NewGame = "wait 11\nB\nwait 1.5\nA\nwait 7\nA\nwait 0.5\nA\nwait 0.5\n";

    // Touching Mira and reading her section-0 event through (talk, move, effects): section 1.
    private static readonly string MiraEvent = Walk("Left Left") + "wait 2\nA\nwait 2\nA\nwait 2\nA\nwait 3\nA\nwait 6\n";

    // In section 1, touching Mira again up to the save-before-title prompt.
    private static readonly string ChapterEnd = Walk("Up Up Left") + "wait 2\nA\nwait 2\n";

    // The prompt cancelled, the last line read, then to the platform and the conductor's ending.
    private static readonly string Ending = "Right\nA\nwait 1\nA\nwait 1\nA\nwait 1\n" + Walk("Right Right Right Right Down Down Right")
        + "wait 3\n" + Walk("Right Right Right Right") + "wait 2\nA\nwait 2\nA\nwait 2\nA\nwait 10\nscreen\nB\nwait 4\nA\nwait 3\nscreen\n";

    /// <summary>
    /// As the menu test shows, Plus and two A presses bring up the "Save to this slot?" check for
    /// slot 0, and the third A confirms it.
    /// </summary>
    private const string SaveToSlot0 = "Plus\nwait 1\nA\nwait 1\nA\nwait 1\nA\nwait 1\n";
    /// <summary>
    /// Like SaveToSlot0 but with one Down before the first A, and a longer last wait before the
    /// loaded game is checked.
    /// </summary>
    private const string LoadSlot0 = "Plus\nwait 1\nDown\nA\nwait 1\nA\nwait 1\nA\nwait 4\n";

    /// <summary>
    /// Turns "Right Up" into "Right\nwait 0.5\nUp\nwait 0.5\n", giving each step half a second.
    /// </summary>
    private static string Walk(string keys)
    {
        return string.Concat(keys.Split(' ').Select(key => key + "\nwait 0.5\n"));
    }

    /// <summary>A new game played and saved to slot 0, the save edited, then a second run that
    /// loads slot 0 from the menu.</summary>
    private static string LoadEdited(string before, string find, string replace, string after, params string[] options)
    {
        // Both runs share dir, so the second starts with the edited savedata.json; the first run's
        // output is dropped. Replace edits every match, and if find is absent the save stays as it
        // was.
        string dir = HostRun.NewSaveDir();
        HostRun.RunIn(dir, NewGame + before + SaveToSlot0);
        File.WriteAllText(Path.Combine(dir, "savedata.json"), HostRun.SaveFile(dir).Replace(find, replace));
        // The second run starts a new game from the title and loads slot 0 over it, so what it
        // shows comes from the loaded slot.
        return HostRun.RunIn(dir, NewGame + LoadSlot0 + after, options);
    }

    [Fact]
    public void LoadingASlotRestoresMapObjectsPlayerTitleAndMusic()
    {
        // Shape 0 and music 1 become 3 and 5, which show up as sprite look3_RU and bgm5, so both
        // fields are read from the slot.
        string output = LoadEdited(Walk("Right Up"), "\"lastShape\":0,\"lastMusic\":1", "\"lastShape\":3,\"lastMusic\":5", "screen\n");

        string screen = HostRun.Screens(output).Last();
        Assert.Contains("player: tile 6,4 facing 0 sprite look3_RU", screen);
        Assert.Contains("object 1001 chr_a: tile 3,5 facing 2", screen);
        Assert.Contains("text Canvas/CurrentMapText: Station Hall", screen);
        Assert.Matches("audio SoundManager[^\\n]*: bgm5 volume 1 playing", screen);
    }

    [Fact]
    public void WalkingByStickAndDpadStopsAtTheWall()
    {
        // From 5,5, three stick pushes reach 8,5; five Downs end at 8,8, so two of them are
        // stopped by the wall.
        string output = HostRun.Run(NewGame + "MoveH 1\nwait 0.5\nMoveH 1\nwait 0.5\nMoveH 1\nwait 0.5\nscreen\n" + Walk("Down Down Down Down Down") + "screen\n");

        string[] screens = HostRun.Screens(output);
        Assert.Contains("player: tile 8,5 facing 2", screens[^2]);
        Assert.Contains("player: tile 8,8 facing 3", screens[^1]);
    }

    [Fact]
    public void StepOntoTheExitMovesToThePlatformAndBack()
    {
        string dir = HostRun.NewSaveDir();
        // The fourth Right steps on the exit: 0.2 s later the map-move animation shows, 3 s later
        // the platform at 1,5, and one Left leads back to the hall.
        string output = HostRun.RunIn(dir, NewGame + Walk("Right Right Right") + "Right\nwait 0.2\nscreen\nwait 3\nscreen\n" + Walk("Left") + "wait 4\nscreen\n");

        string[] screens = HostRun.Screens(output);
        Assert.Contains("anim Canvas/StagingPanel: [MapMove]", screens[^3]);
        Assert.Contains("player: tile 1,5 facing 2", screens[^2]);
        Assert.Contains("map: Station Platform", screens[^2]);
        Assert.Contains("map: Station Hall", screens[^1]);
        Assert.Contains("MonologuePanel/Text: The station hall.", screens[^1]);
        // Slot 7 holds the platform title although this run never saves from the menu, so the map
        // change alone wrote it.
        Assert.Contains("\"id\":7,\"useData\":true,\"titleText\":\"Ch.1　Station Platform\"", HostRun.SaveFile(dir));
    }

    [Fact]
    public void TheElevatorOffersFloorsClosesWithBAndTakesThePlayerDown()
    {
        // Five Ups open the floor panel at Floor1 with floors up to 4F and no fifth; B closes it,
        // one more Up reopens it, and Down then A take the player to the platform.
        string output = HostRun.Run(NewGame + Walk("Up Up Up Up Up") + "screen\nB\nwait 1\nscreen\n" + Walk("Up") + "Down\nA\nwait 3\nscreen\n");

        string[] screens = HostRun.Screens(output);
        Assert.Contains("anim Canvas/SelectFloorPanel: 1_4Open", screens[^3]);
        Assert.Contains("selected: Canvas/SelectFloorPanel/Floors/Floor1", screens[^3]);
        Assert.Contains("Floors/Floor4/Floor4Label: 4F", screens[^3]);
        Assert.DoesNotContain("Floor5", screens[^3]);
        Assert.DoesNotContain("1_4Open", screens[^2]);
        Assert.Contains("map: Station Platform", screens[^1]);
        Assert.Contains("player: tile 5,1", screens[^1]);
    }

    [Fact]
    public void TalkingToMiraPlaysHerEventAndMovesTheStoryOn()
    {
        string dir = HostRun.NewSaveDir();
        string output = HostRun.RunIn(dir, NewGame + Walk("Left") + "Left\nwait 0.2\nscreen\nwait 1\nY\nwait 0.2\nscreen\nA\nwait 0.1\nscreen\nwait 2\nB\nwait 3\nscreen\nA\nwait 6\nscreen\n");

        string[] screens = HostRun.Screens(output);
        // The <color=#FFFFFF00> tail is the part of a line not yet revealed, so these two screens
        // catch lines still typing out.
        Assert.Matches("NormalPanel/Text: \"Oh,[^\\n]*<color=#FFFFFF00>", screens[^5]);
        Assert.Contains("NamePanel/Text: Mira", screens[^5]);
        Assert.Contains("anim chr_a(Clone)/Balloon: surprised", screens[^5]);
        Assert.Contains("player: tile 4,5", screens[^5]);
        Assert.Matches("NormalPanel/Text: \"There[^\\n]*<color=#FFFFFF00>", screens[^4]);
        // A tap while the second line is revealing shows it whole.
        Assert.Contains("NormalPanel/Text: \"There is still a little time before the next train.\"", screens[^3]);
        Assert.Contains("NormalPanel/Text: \"The conductor on the platform should have your ticket.\"", screens[^2]);
        // By this screen Mira has walked to 3,3 and sound se0 has played.
        Assert.Contains("object 1001 chr_a: tile 3,3 facing 3", screens[^2]);
        Assert.Contains("last se0", screens[^2]);
        Assert.DoesNotContain("NormalPanel", screens[^1]);
        Assert.Contains("audio SoundManager: bgm2 volume 1 playing", screens[^1]);
        // Reading the event through moves the save to section 1.
        Assert.Contains("\"LastGameSection\":1", HostRun.SaveFile(dir));
        Assert.Contains("\"mainText\":\"8:2\"", HostRun.SaveFile(dir));
    }

    [Fact]
    public void XShowsTheTalkHistoryAndBClosesIt()
    {
        // Two Lefts start Mira's talk; X opens the history on its close button, B closes it back
        // to her first line, and after A the history is opened again.
        string output = HostRun.Run(NewGame + Walk("Left Left") + "wait 1\nX\nwait 0.5\nscreen\nB\nwait 0.5\nscreen\nA\nwait 1\nX\nwait 0.5\nscreen\n");

        string[] screens = HostRun.Screens(output);
        Assert.Contains("selected: Canvas/BackLog/CloseButton", screens[^3]);
        Assert.Contains("BackLogElement(Clone)/MainText: The station hall. The train is not due yet.", screens[^3]);
        Assert.Contains("BackLogElement(Clone)/MainText: \"Oh, you are finally awake.\"", screens[^3]);
        Assert.DoesNotContain("BackLogElement", screens[^2]);
        Assert.Contains("NormalPanel/Text: \"Oh, you are finally awake.\"", screens[^2]);
        // The talk's second line joins the history once it is shown.
        Assert.Contains("BackLogElement(Clone)/MainText: \"There is still a little time before the next train.\"", screens[^1]);
    }

    [Fact]
    public void TheMenuSavesToASlotRefusesSlot7AndLoads()
    {
        // After the save, seven Downs move from slot 0 to slot 7, where A opens no check panel;
        // two Rights then move the player to 8,5, and loading slot 0 brings them back to 6,5.
        string output = HostRun.Run(NewGame + Walk("Right") + "Plus\nwait 1\nA\nwait 1\nA\nwait 1\nscreen\nA\nwait 1\nscreen\n"
            + "Down\nDown\nDown\nDown\nDown\nDown\nDown\nA\nwait 1\nscreen\nPlus\nwait 1\n" + Walk("Right Right") + LoadSlot0 + "screen\n");

        string[] screens = HostRun.Screens(output);
        Assert.Contains("anim Canvas/CheckPanel: openCheckPanel", screens[^4]);
        Assert.Contains("text Canvas/CheckPanel/Window/Text: Save to this slot?", screens[^4]);
        Assert.Contains("SaveDataPanel/Slot0/Title: Ch.1　Station Hall", screens[^3]);
        Assert.Matches("SaveDataPanel/Slot0/Date: \\d{4}/\\d\\d/\\d\\d \\d\\d:\\d\\d", screens[^3]);
        Assert.Contains("selected: Canvas/UIOpenPanel/SaveDataPanel/Slot7", screens[^2]);
        Assert.DoesNotContain("openCheckPanel", screens[^2]);
        Assert.Contains("SaveDataPanel/Slot7/Title: No Data", screens[^2]);
        Assert.Contains("player: tile 6,5", screens[^1]);
    }

    [Fact]
    public void TheChapterEndAutosavesAndOffersASaveBeforeGoingOn()
    {
        string dir = HostRun.NewSaveDir();
        // The accept run answers A to the prompt and works the slot list that opens at slot 0; the
        // cancel run moves Right to the other choice first. Both end back in the talk.
        string accept = HostRun.RunIn(dir, NewGame + MiraEvent + ChapterEnd + "screen\nA\nwait 1.5\nscreen\n" + string.Concat(Enumerable.Repeat("Down\n", 8)) + "A\nwait 1\nscreen\n");
        string cancel = HostRun.Run(NewGame + MiraEvent + ChapterEnd + "Right\nA\nwait 1\nscreen\n");

        string[] screens = HostRun.Screens(accept);
        Assert.Contains("text Canvas/CheckPanel/Window/Text: A good place to stop. Save your game?", screens[^3]);
        Assert.Contains("anim Canvas/LogoImage_mini: view", screens[^3]);
        // Slot 7 is titled for chapter 2 and flagged as an interlude.
        Assert.Matches("\"id\":7,\"useData\":true,\"titleText\":\"Ch.2　Station Hall\"[^}]*\"isInterlude\":true", HostRun.SaveFile(dir));
        Assert.Contains("anim Canvas/UIOpenPanel: titleCall", screens[^2]);
        Assert.Contains("selected: Canvas/UIOpenPanel/SaveDataPanel/Slot0", screens[^2]);
        Assert.Contains("NormalPanel/Text: \"The platform", screens[^1]);
        Assert.Contains("NormalPanel/Text: \"The platform", HostRun.Screens(cancel).Last());
        Assert.DoesNotContain("openCheckPanel", HostRun.Screens(cancel).Last());
    }

    [Fact]
    public void TheConductorsEndingRollsCreditsClearsTheGameAndReturnsToTheTitle()
    {
        string dir = HostRun.NewSaveDir();
        // The whole story in one run: new game, Mira's event, the chapter-end prompt cancelled,
        // then the walk to the conductor and the ending.
        string output = HostRun.RunIn(dir, NewGame + MiraEvent + ChapterEnd + Ending);

        string[] screens = HostRun.Screens(output);
        Assert.Contains("CreditPanel(Clone)/Viewport/Content/Element1: Credits", screens[^2]);
        Assert.StartsWith("Start", screens[^1]);
        Assert.Contains("Side Stories", screens[^1]);
        Assert.Contains("{\"id\":0,\"title\":\"GameClear\",\"value1\":1", HostRun.SaveFile(dir));
        // Without the --steam option no achievement is logged; the last test here passes it.
        Assert.DoesNotContain("achievement:", output);
    }

    [Fact]
    public void InASideStoryTheMenuKeyOffersToReturnToTheTitle()
    {
        // The save from HostRun.ClearedSave gets a title with Side Stories, as the ending test
        // shows; Down and A enter one, and Plus in it asks about returning.
        string output = HostRun.RunIn(HostRun.ClearedSave(), "wait 10\nDown\nA\nwait 2\nA\nwait 8\nPlus\nwait 1\nscreen\nA\nwait 4\nscreen\n");

        string[] screens = HostRun.Screens(output);
        Assert.Contains("NormalPanel/Text: \"This is a little extra story after the main one.\"", screens[^2]);
        Assert.Contains("text Canvas/CheckPanel/Window/Text: Return to the title screen?", screens[^2]);
        Assert.StartsWith("Start", screens[^1]);
    }

    [Fact]
    public void NoahPatrolsBetweenHisTwoCells()
    {
        // Thirty screens 0.3 s apart sample about nine seconds of Noah's moves.
        string output = HostRun.Run(NewGame + string.Concat(Enumerable.Repeat("wait 0.3\nscreen\n", 30)));

        // The pattern matches one digit each side, so only one-digit tiles are sampled.
        string[] cells = Regex.Matches(output, "object 1002 chr_b: tile (\\d,\\d)").Select(match => match.Groups[1].Value).ToArray();
        Assert.All(cells, cell => Assert.Matches("[2-6],7", cell));
        int atGoal = Array.IndexOf(cells, "6,7");
        // Noah must not already be at 6,7 on the first sample, and 2,7 must be seen after it, so
        // he went out and came back.
        Assert.True(atGoal > 0 && Array.IndexOf(cells, "2,7", atGoal) > atGoal);
    }

    [Fact]
    public void MusicAndSoundsFollowTheEventsAndMenus()
    {
        string output = HostRun.Run(NewGame + "screen\nPlus\nwait 0.5\nscreen\nPlus\nwait 1\n" + Walk("Left Left") + "wait 2\nA\nwait 2\nA\nwait 2\nscreen\nA\nwait 3\nscreen\nwait 3\nscreen\n"
            + "Plus\nwait 1\nDown\nDown\nA\nwait 1\nA\nwait 0.5\nscreen\nwait 0.7\nscreen\n");

        string[] screens = HostRun.Screens(output);
        Assert.Contains("audio SoundManager/subAudio: bgm1 volume 1 playing", screens[^7]);
        Assert.Contains("SEAudio: - volume 1 last menuSE2", screens[^6]);
        Assert.Contains("SEAudio: - volume 1 last se0", screens[^5]);
        Assert.Matches("subAudio: bgm1 volume 0\\.\\d+ playing", screens[^4]);
        // Mid cross-fade, bgm1 fades on subAudio while bgm2 sits on the main source at volume 1
        // without "playing"; three seconds later the two have swapped.
        Assert.Contains("audio SoundManager: bgm2 volume 1\n", screens[^4]);
        Assert.Contains("audio SoundManager: bgm2 volume 1 playing", screens[^3]);
        Assert.Contains("subAudio: bgm1 volume 1\n", screens[^3]);
        Assert.Matches("audio SoundManager: bgm2 volume 0\\.\\d+ playing", screens[^2]);
        // The line ends right after the volume, so bgm2 has stopped, and the fade-out left its
        // volume back at 1.
        Assert.Contains("audio SoundManager: bgm2 volume 1\n", screens[^1]);
    }

    [Fact]
    public void ChapterAndMainScenarioAchievementsUnlockOnSteam()
    {
        // The save is edited to chapter 5 before the chapter end and ending are played with
        // --steam and english, so the log must show both the chapter_5 and the main-scenario
        // achievement.
        string output = LoadEdited(MiraEvent, "\"lastGameSection\":1,\"lastGameChapter\":1", "\"lastGameSection\":1,\"lastGameChapter\":5", ChapterEnd + Ending, "--steam", "english");

        Assert.Contains("achievement: chapter_5", output);
        Assert.Contains("achievement: complete_main_scenario", output);
    }
}
