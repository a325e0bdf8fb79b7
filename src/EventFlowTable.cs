/*
 * Holds EventFlow rows as a ScriptableObject and searches them in list order. Find returns the
 * first row with the id, or null. FindGameSection returns a new list of every row in the section,
 * empty when none match.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventFlowTable : ScriptableObject
{
    public List<EventFlow> rows = new List<EventFlow>();

    // ---------- Find ---------- //

    public EventFlow Find(int key0)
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

    public List<EventFlow> FindGameSection(int gameSection)
    {
        List<EventFlow> returnRows = new List<EventFlow>();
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
