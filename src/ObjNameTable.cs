/*
 * Finds the first ObjName row whose objNameId matches by scanning in list order, or returns null
 * when none does.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjNameTable : ScriptableObject
{
    public List<ObjName> rows = new List<ObjName>();

    // ---------- Find ---------- //

    public ObjName Find(int key0)
    {
        foreach (var row in rows)
        {
            if (row.objNameId == key0)
            {
                return row;
            }
        }
        return null;
    }
}
