using UnityEngine;

/// <summary>
/// Put on a Text whose string comes from the localize table.
/// </summary>
public class LocalizeTextCom : MonoBehaviour
{
    public double localizeId;

    // The row's text in the saved language.
    public string GetLocalizeString()
    {
        return NonDestoryManager.Instance.localize_text.GetParam(localizeId).GetText(DataManager.sv.readDataOnDLC.language);
    }
}
