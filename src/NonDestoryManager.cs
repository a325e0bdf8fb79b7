/*
 * Holds settings that other managers read through the singleton: the debug skip flag set by
 * GameSpeedManager, and per-language fonts and line spacing chosen from the saved language.
 */
using UnityEngine;

public class NonDestoryManager : SingletonMonoBehaviour<NonDestoryManager>
{
	public PUB_MODE pubMode;
	public Localize_Text localize_text;
	/// <summary>
	/// Toggled by the R and L buttons in GameSpeedManager's debug input.
	/// </summary>
	public bool IsSkip;
	public Font fontJP;
	public Font fontCH;
	public Font fontEN;
	public Font fontRU;
	public Font fontKO;
	public Font fontTH;
	public Font fontTU;

	public float lineSpacingJP; //日本語は品質向上のため、属性切り出し可変方式に変更
	public float lineSpacingCH; //中国語は品質向上のため、属性切り出し可変方式に変更
	public float lineSpacingKO; //ハングルは品質向上のため、属性切り出し可変方式に変更
	public float lineSpacingTU; //トルコ語は品質向上のため、属性切り出し可変方式に変更


	/// <summary>
	/// The no-argument overloads read the language from saved data, so the result follows the
	/// player's current setting.
	/// </summary>
	public Font GetLanguageFont()
	{
		return GetLanguageFont(DataManager.sv.readDataOnDLC.language);
	}

	public float GetLanguageLineSpacing()
	{
		return GetLanguageLineSpacing(DataManager.sv.readDataOnDLC.language);
	}


	/// <summary>
	/// 指定した言語のフォントを返す
	/// </summary>
	/// <param name="specifyLanguage"></param>
	/// <returns></returns>
    public Font GetLanguageFont(Language specifyLanguage)
	{
		if (specifyLanguage == Language.JP)
		{
			return fontJP;
		}
		else if (specifyLanguage == Language.KO)
		{
			return fontKO;
		}
		else if (specifyLanguage == Language.CH)
		{
			return fontCH;
		}
		else if (specifyLanguage == Language.TH)
		{
			return fontTH;
		}
		else if (specifyLanguage == Language.TU)
		{
			return fontTU;
		}
		else if (specifyLanguage == Language.RU)
		{
			return fontRU;
		}
		else
		{
			// Any language without its own branch above gets fontEN.
			return fontEN;
		}
	}

	/// <summary>
	/// 行間を指定した言語から返す
	/// </summary>
	/// <param name="specifyLanguage"></param>
	/// <returns></returns>
	public float GetLanguageLineSpacing(Language specifyLanguage)
	{
		if (specifyLanguage == Language.KO)
		{
			return lineSpacingKO;
		}
		else if (specifyLanguage == Language.CH)
		{
			return lineSpacingCH;
		}
		else if (specifyLanguage == Language.TU)
		{
			return lineSpacingTU;
		}
		else
		{
			// Only KO, CH and TU have their own spacing; every other language, RU, TH and the
			// fontEN fallbacks among them, uses lineSpacingJP.
			return lineSpacingJP;
		}
	}

}
