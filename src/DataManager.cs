using System.IO;
using UnityEngine;

/// <summary>
/// Owns the save data: read from persistentDataPath/savedata.json on first use and written back by
/// Save, and when the application quits.
/// </summary>
public static class DataManager
{
	private const string FileName = "savedata.json";

	private static SaveData saveData;

	// The folder saveData was read from; a different persistentDataPath reads again.
	private static string loadedFrom;

	// What the game changed in memory (the picked language among it) is written when it quits.
	static DataManager()
	{
		Application.quitting += Save;
	}

	public static SaveData sv
	{
		get
		{
			if (saveData == null || loadedFrom != Application.persistentDataPath)
			{
				Load();
			}
			return saveData;
		}
	}

	public static bool IsChinese
	{
		get { return SingletonMonoBehaviour<NonDestoryManager>.Instance.pubMode == PUB_MODE.CH; }
	}

	public static void Save()
	{
		SaveData data = sv;
		File.WriteAllText(Path.Combine(loadedFrom, FileName), JsonUtility.ToJson(data));
	}

	/// <summary>
	/// A missing file gives a new save, whose language is the Steam client's or the
	/// system's.
	/// </summary>
	private static void Load()
	{
		loadedFrom = Application.persistentDataPath;
		string path = Path.Combine(loadedFrom, FileName);
		if (File.Exists(path))
		{
			saveData = JsonUtility.FromJson<SaveData>(File.ReadAllText(path));
		}
		else
		{
			saveData = new SaveData();
			saveData.readDataOnDLC.language = SteamLocalizeUtils.GetDefaultLanguage();
		}
	}
}
