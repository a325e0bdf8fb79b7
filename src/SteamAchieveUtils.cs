/*
 * Reads and unlocks Steam achievements through Steamworks. Setup asks Steam which of three fixed
 * achievements are already unlocked and stores their keys in a set. The game-event methods all
 * pass through UnlockAchieve, which uses that set so each key is sent to Steam at most once per
 * run.
 */
using System.Collections.Generic;
using UnityEngine;
using Steamworks;

public static class SteamAchieveUtils
{
	/// <summary>
	/// Set only after Steam is initialized, so a call made before Steam is ready can be retried
	/// later.
	/// </summary>
	private static bool isSetupped = false;
	/// <summary>
	/// Keys already unlocked or already sent. UnlockAchieve creates the set itself when Setup has
	/// not built it.
	/// </summary>
	private static HashSet<string> unlockedAchieves;

	//このGameを直接クリアしたか
	private const string Key_completeMain = "complete_main_scenario";
	//dlcをクリアしたか
	private const string Key_completeDLC = "complete_dlc";
	//図鑑をすべて開いたか
	private const string Key_encyclopedia = "complete_encyclopedia";

	public static void Setup ()
	{
		if (!SteamManager.Initialized) return;
		if (isSetupped) return;

		isSetupped = true;


		unlockedAchieves = new HashSet<string>();


		bool hasComMain;
		SteamUserStats.GetAchievement(Key_completeMain, out hasComMain);

		bool hasComDLC;
		SteamUserStats.GetAchievement(Key_completeDLC, out hasComDLC);

		bool hasEncRee;
		SteamUserStats.GetAchievement(Key_encyclopedia, out hasEncRee);

		if(hasComMain)	unlockedAchieves.Add(Key_completeMain);
		if(hasComDLC)	unlockedAchieves.Add(Key_completeDLC);
		if(hasEncRee)	unlockedAchieves.Add(Key_encyclopedia);
	}


	public static void OnCompleteChapter(int endChapter)
	{
		// Only multiples of 5 from 5 to 35 unlock an achievement. For example, 15 gives
		// "chapter_15", while 12, 0 and 40 return without unlocking anything.
		int absolute = endChapter%5;
		if(endChapter==0 || absolute!=0 ||endChapter>=40)	return;
		UnlockAchieve("chapter_" + endChapter);
	}

	public static void OnCompleteMainScenario()
	{
		UnlockAchieve(Key_completeMain);
	}

	public static void OnReadDLC()
	{
		var array = DataManager.sv.readDataOnDLC.DLC1;
		// Indexes 1 to 29 must all equal 2. The first mismatch returns at once, and index 0 is
		// never checked.
		for(int i=1; i<30; i++)
		{
			if(array[i]!=2)	return;
		}

		UnlockAchieve(Key_completeDLC);
	}

	public static void OnRealAllEncyclopedia()
	{
		UnlockAchieve(Key_encyclopedia);
	}



	private static void UnlockAchieve(string achievementKey)
	{
		if(!SteamManager.Initialized)	return;
		if(unlockedAchieves == null)	unlockedAchieves = new HashSet<string>();
		
		// HashSet.Add returns false for a key that is already present, so keys found at Setup or
		// sent earlier are skipped.
		if(unlockedAchieves.Add(achievementKey))
		{
			SteamUserStats.SetAchievement(achievementKey);
		}
	}
}
