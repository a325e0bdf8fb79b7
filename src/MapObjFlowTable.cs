/*
 * Holds MapObjFlow rows as a ScriptableObject and searches them in list order. Find returns the
 * first row with the id, or null. FindGameSection returns every row in the section in a new list,
 * empty when none match.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapObjFlowTable : ScriptableObject
{
    public List<MapObjFlow> rows = new List<MapObjFlow>();

    // ---------- Find ---------- //

    public MapObjFlow Find(int key0)
    {
        foreach (var row in rows)
        {
            if (row.id == key0)
            {
                return row;
            }
        }
        return null;
    }

    // ---------- FindGameSection ---------- //

    public List<MapObjFlow> FindGameSection(int gameSection)
    {
        List<MapObjFlow> returnRows = new List<MapObjFlow>();
        foreach (var row in rows)
        {
            if (row.gameSection == gameSection)
            {
                returnRows.Add(row);
            }
        }
        return returnRows;
    }
}
