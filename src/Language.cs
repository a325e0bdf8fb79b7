/// <summary>
/// Game language. Saved and serialized by value, so new members go at the end.
/// </summary>
public enum Language
{
    JP,
    EN,
    CH,
    ES,
    FR,
    RU,
    PT,
    IT,
    TH,
    DE,
    IN,
    KO,
    TU
}
