/*
 * One event row with a base command and text plus a command and text column per language. The
 * getters read the pair for the given language and fall back to the base columns for a language
 * without a case. The setters write that pair and do nothing for such a language, so the base
 * columns are never written through them.
 */
using System;
using UnityEngine;

[Serializable]
public class EventFlow
{
    /// <summary>
    /// Key for EventFlowTable.Find. CurrentEvent copies it along with eventId, mapId, orderId and
    /// eventType.
    /// </summary>
    public int id;
    /// <summary>
    /// Read by EventFlowTable.FindGameSection. CurrentEvent does not copy it.
    /// </summary>
    public int gameSection;
    public int eventId;
    public int mapId;
    public int orderId;
    public int eventType;
    /// <summary>
    /// Base columns: returned for any language without a case, and left untouched by SetMainText
    /// and SetEventCommand.
    /// </summary>
    public string eventCommand;
    public string mainText;
    /// <summary>
    /// Each language has its own pair, and both getters read from the same language, so a
    /// CurrentEvent never mixes the command of one language with the text of another.
    /// </summary>
    public string eventCommandCH;
    public string mainTextCH;
    public string eventCommandEN;
    public string mainTextEN;
    public string eventCommandES;
    public string mainTextES;
    public string eventCommandFR;
    public string mainTextFR;
    public string eventCommandRU;
    public string mainTextRU;
    public string eventCommandPT;
    public string mainTextPT;
    public string eventCommandIT;
    public string mainTextIT;
    public string eventCommandTH;
    public string mainTextTH;
    public string eventCommandDE;
    public string mainTextDE;
    public string eventCommandIN;
    public string mainTextIN;
    public string eventCommandKO;
    public string mainTextKO;
    public string eventCommandTU;
    public string mainTextTU;

    // ---------- Language ---------- //
    public string GetMainText(Language language)
    {
        // Starts from the base text, which is the result for any Language value outside the twelve
        // cases below.
        string returnValue = mainText;
        switch (language)
        {
            case Language.CH:
                returnValue = mainTextCH;
                break;
            case Language.DE:
                returnValue = mainTextDE;
                break;
            case Language.EN:
                returnValue = mainTextEN;
                break;
            case Language.ES:
                returnValue = mainTextES;
                break;
            case Language.FR:
                returnValue = mainTextFR;
                break;
            case Language.IN:
                returnValue = mainTextIN;
                break;
            case Language.IT:
                returnValue = mainTextIT;
                break;
            case Language.KO:
                returnValue = mainTextKO;
                break;
            case Language.PT:
                returnValue = mainTextPT;
                break;
            case Language.RU:
                returnValue = mainTextRU;
                break;
            case Language.TH:
                returnValue = mainTextTH;
                break;
            case Language.TU:
                returnValue = mainTextTU;
                break;
        }
        return returnValue;
    }

    public string GetEventCommand(Language language)
    {
        // Uses the same case list as GetMainText, so for one language both getters read from one
        // column pair.
        string returnValue = eventCommand;
        switch (language)
        {
            case Language.CH:
                returnValue = eventCommandCH;
                break;
            case Language.DE:
                returnValue = eventCommandDE;
                break;
            case Language.EN:
                returnValue = eventCommandEN;
                break;
            case Language.ES:
                returnValue = eventCommandES;
                break;
            case Language.FR:
                returnValue = eventCommandFR;
                break;
            case Language.IN:
                returnValue = eventCommandIN;
                break;
            case Language.IT:
                returnValue = eventCommandIT;
                break;
            case Language.KO:
                returnValue = eventCommandKO;
                break;
            case Language.PT:
                returnValue = eventCommandPT;
                break;
            case Language.RU:
                returnValue = eventCommandRU;
                break;
            case Language.TH:
                returnValue = eventCommandTH;
                break;
            case Language.TU:
                returnValue = eventCommandTU;
                break;
        }
        return returnValue;
    }

    public void SetMainText(Language language, string setText)
    {
        switch (language)
        {
            // C# matches the named cases whatever their order, so default handles only other
            // languages. Those return without writing, which leaves mainText as it is.
            default:
                return;
            case Language.CH:
                mainTextCH = setText;
                break;
            case Language.DE:
                mainTextDE = setText;
                break;
            case Language.EN:
                mainTextEN = setText;
                break;
            case Language.ES:
                mainTextES = setText;
                break;
            case Language.FR:
                mainTextFR = setText;
                break;
            case Language.IN:
                mainTextIN = setText;
                break;
            case Language.IT:
                mainTextIT = setText;
                break;
            case Language.KO:
                mainTextKO = setText;
                break;
            case Language.PT:
                mainTextPT = setText;
                break;
            case Language.RU:
                mainTextRU = setText;
                break;
            case Language.TH:
                mainTextTH = setText;
                break;
            case Language.TU:
                mainTextTU = setText;
                break;
        }
    }

    public void SetEventCommand(Language language, string setText)
    {
        switch (language)
        {
            // As in SetMainText, a language with no case changes nothing, and eventCommand is
            // never set here.
            default:
                return;
            case Language.CH:
                eventCommandCH = setText;
                break;
            case Language.DE:
                eventCommandDE = setText;
                break;
            case Language.EN:
                eventCommandEN = setText;
                break;
            case Language.ES:
                eventCommandES = setText;
                break;
            case Language.FR:
                eventCommandFR = setText;
                break;
            case Language.IN:
                eventCommandIN = setText;
                break;
            case Language.IT:
                eventCommandIT = setText;
                break;
            case Language.KO:
                eventCommandKO = setText;
                break;
            case Language.PT:
                eventCommandPT = setText;
                break;
            case Language.RU:
                eventCommandRU = setText;
                break;
            case Language.TH:
                eventCommandTH = setText;
                break;
            case Language.TU:
                eventCommandTU = setText;
                break;
        }
    }
}
