/*
 * Finds the first MapMoveEvent whose entranceId matches by scanning rows in order, or returns
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapMoveEventTable : ScriptableObject
{
    public List<MapMoveEvent> rows = new List<MapMoveEvent>();

    // ---------- Find ---------- //

    public MapMoveEvent Find(int key0)
    {
        foreach (var row in rows)
        {
            if (row.entranceId == key0)
            {
                return row;
            }
        }
        return null;
    }
}
