/// <summary>
/// State of one side-story episode in ReadDataOnDLC.DLC1; the code writes 2 for a read episode.
/// </summary>
public enum DLCOpenFlag
{
    Yet = 0,
    Locked = 1,
    Already = 2
}
