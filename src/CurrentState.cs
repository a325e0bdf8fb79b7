/// <summary>
/// Session state shared between scenes; not saved.
/// </summary>
public static class CurrentState
{
    public static bool ContinueMusic;

    public static bool IsNewGame;

    // Playing a side-story episode.
    public static bool SS;

    // Copied from game states 0 and 3 by DBManager.
    public static bool GameClear;

    public static bool FirstTimeStart;

    public static int SSChapter;

    public static int SelectedPanelNo;

    // Side-story panel scroll position, restored on return to the title.
    public static float SSPanelX1;

    public static float SSPanelX2;

    public static float SSPanelXX1;

    public static float SSPanelXX2;

    // Save slots 0..7, filled by DBManager.LoadSaveSlotTextData.
    public static bool[] SaveSlotUse = new bool[8];

    public static string[] SaveSlotTitle = new string[8];

    public static string[] SaveSlotDate = new string[8];
}
