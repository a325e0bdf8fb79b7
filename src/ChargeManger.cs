/// <summary>
/// Unlocks content. PackB is the reward for clearing the game; paid packs are not handled here.
/// </summary>
public class ChargeManger : SingletonMonoBehaviour<ChargeManger>
{
	public void CompletePackB()
	{
		DataManager.sv.readDataOnDLC.PackB = true;
		DataManager.Save();
	}
}
