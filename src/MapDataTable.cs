using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset of map titles. Find returns the first row with the map id, or null when none matches.
/// </summary>
public class MapDataTable : ScriptableObject
{
    public List<MapData> rows = new List<MapData>();

    // ---------- Find ---------- //

    public MapData Find(int mapId)
    {
        foreach (var row in rows)
        {
            if (row.mapId == mapId)
            {
                return row;
            }
        }
        return null;
    }
}
