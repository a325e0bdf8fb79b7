/*
 * Picks the game's starting language. When Steam is initialized it maps the Steam client's UI
 * language name, and otherwise it maps Unity's reported OS language. Each mapping turns its source
 * into the game's Language enum and falls back to EN for anything unlisted.
 */
using UnityEngine;
using Steamworks;

public static class SteamLocalizeUtils
{
	public static Language GetDefaultLanguage()
	{
		if(!SteamManager.Initialized)
		{
			return GetSystemLanguage();
		}
		return GetSteamUILanguage();
	}


	private static Language GetSteamUILanguage()
	{
		// Steam reports lowercase API language names. Traditional and simplified Chinese both map
		// to CH, Korean is reported as "koreana", and there is no case here that returns IN.
		string language = SteamUtils.GetSteamUILanguage();

		switch(language)
		{
			case "japanese" : 	return Language.JP;
			case "english" : 	return Language.EN;
			case "tchinese" : 	return Language.CH;
			case "schinese" : 	return Language.CH;
			case "spanish" : 	return Language.ES;
			case "french" : 	return Language.FR;
			case "russian" : 	return Language.RU;
			case "german" : 	return Language.DE;
			case "portuguese" : return Language.PT;
			case "koreana" : 	return Language.KO;
			case "italian" : 	return Language.IT;
			case "thai" : 		return Language.TH;
			case "turkish" : 	return Language.TU;
			default : 			return Language.EN;
		}
	}

	private static Language GetSystemLanguage()
	{
		// Unity's SystemLanguage.Chinese is handled, and Indonesian maps to IN only on this OS
		// path.
		SystemLanguage language = Application.systemLanguage;

		switch(language)
		{
			case SystemLanguage.Japanese : 	return Language.JP;
			case SystemLanguage.English : 	return Language.EN;
			case SystemLanguage.Chinese : 	return Language.CH;
			case SystemLanguage.Spanish : 	return Language.ES;
			case SystemLanguage.French : 	return Language.FR;
			case SystemLanguage.Russian : 	return Language.RU;
			case SystemLanguage.German : 	return Language.DE;
			case SystemLanguage.Portuguese : return Language.PT;
			case SystemLanguage.Korean : 	return Language.KO;
			case SystemLanguage.Italian : 	return Language.IT;
			case SystemLanguage.Thai : 		return Language.TH;
			case SystemLanguage.Turkish : 	return Language.TU;
			case SystemLanguage.Indonesian : 	return Language.IN;
			default : 						return Language.EN;
		}
	}
}
