using System;

/// <summary>
/// Saved settings and side-story progress, kept apart from the story's ReadData.
/// </summary>
[Serializable]
public class ReadDataOnDLC
{
	public Language language;

	// Episodes 1-30 as DLCOpenFlag values; index 0 is unused.
	public int[] DLC1 = new int[31];

	// Plan1 and PackA are purchases; billing is not part of the game, so nothing sets them.
	public bool Plan1;

	public bool PackA;

	// Set by ChargeManger.CompletePackB when the game is cleared.
	public bool PackB;
}
