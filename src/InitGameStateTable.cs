/*
 * Holds InitGameState rows as a ScriptableObject. Find returns the first row with the given id, or
 * null. GetGameStates builds one new GameState per row in list order with the same id, title,
 * value1 and value2, so edits to the results do not touch the asset rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class InitGameStateTable : ScriptableObject
{
    public List<InitGameState> rows = new List<InitGameState>();

    // ---------- Find ---------- //

    public InitGameState Find(int key0)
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

    // ---------- GetGameStates ---------- //

    public List<GameState> GetGameStates()
    {
        List<GameState> returnRows = new List<GameState>();
        foreach (var initGameState in rows)
        {
            GameState row = new GameState();
            row.id = initGameState.id;
            row.title = initGameState.title;
            row.value1 = initGameState.value1;
            row.value2 = initGameState.value2;
            returnRows.Add(row);
        }
        return returnRows;
    }
}
