/*
 * A serializable row of starting game-state values, copied by InitGameStateTable.
 */
using System;
using UnityEngine;

[Serializable]
public class InitGameState
{
    public int id;
    public string title;
    public int value1;
    public string value2;
}
