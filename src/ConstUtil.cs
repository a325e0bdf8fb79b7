/// <summary>
/// Fixed game data.
/// </summary>
public static class ConstUtil
{
    /// <summary>
    /// Sound mode credits. Button i (1-based) plays SoundManager.BGM[i] and shows entry i - 1 here,
    /// so SoundManager.BGM needs TrackCount + 1 clips. The real list of tracks is not in the
    /// first commit: these are placeholders.
    /// </summary>
    public static class BGM
    {
        private const int TrackCount = 10;

        public static readonly string[] BGM_ARTIST = new string[TrackCount]
        {
            "Artist 1", "Artist 2", "Artist 3", "Artist 4", "Artist 5",
            "Artist 6", "Artist 7", "Artist 8", "Artist 9", "Artist 10"
        };

        public static readonly string[] BGM_TITLE = new string[TrackCount]
        {
            "Track 1", "Track 2", "Track 3", "Track 4", "Track 5",
            "Track 6", "Track 7", "Track 8", "Track 9", "Track 10"
        };

        // Index into BGM_LICENSE_STRING for each track.
        public static readonly int[] BGM_LICENSE_INT = new int[TrackCount]
        {
            0, 0, 0, 0, 0, 1, 1, 1, 1, 1
        };

        public static readonly string[] BGM_LICENSE_STRING = new string[]
        {
            "CC BY 4.0",
            "CC BY-SA 4.0"
        };
    }
}
