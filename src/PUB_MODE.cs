/// <summary>
/// Which languages a build offers (LanguageButton); CH is the Chinese build (DataManager.IsChinese).
/// </summary>
public enum PUB_MODE
{
    ALL,
    JP_EN,
    CH,
    EX_CH
}
