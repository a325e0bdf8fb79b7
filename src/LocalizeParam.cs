using System;

/// <summary>
/// One UI text in every language. text is Japanese and serves any language without a field of its
/// own.
/// </summary>
[Serializable]
public class LocalizeParam
{
    public double id;
    public string text;
    public string textEN;
    public string textCH;
    public string textES;
    public string textFR;
    public string textRU;
    public string textPT;
    public string textIT;
    public string textTH;
    public string textDE;
    public string textIN;
    public string textKO;
    public string textTU;

    // As EventFlow.GetMainText: a matched language returns its own field as it is.
    public string GetText(Language language)
    {
        switch (language)
        {
            case Language.EN: return textEN;
            case Language.CH: return textCH;
            case Language.ES: return textES;
            case Language.FR: return textFR;
            case Language.RU: return textRU;
            case Language.PT: return textPT;
            case Language.IT: return textIT;
            case Language.TH: return textTH;
            case Language.DE: return textDE;
            case Language.IN: return textIN;
            case Language.KO: return textKO;
            case Language.TU: return textTU;
            default: return text;
        }
    }
}
