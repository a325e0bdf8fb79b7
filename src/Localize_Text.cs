using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset of UI texts by localize id. GetParam returns the first row with the id, or null.
/// </summary>
public class Localize_Text : ScriptableObject
{
    public List<LocalizeParam> rows = new List<LocalizeParam>();

    public LocalizeParam GetParam(double id)
    {
        foreach (var row in rows)
        {
            if (row.id == id)
            {
                return row;
            }
        }
        return null;
    }
}
