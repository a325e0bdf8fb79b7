/*
 * Starting values for one save slot. InitSaveSlotTable.GetSaveSlots copies every field into a new
 * SaveSlot.
 */
using System;
using UnityEngine;

[Serializable]
public class InitSaveSlot
{
    /// <summary>
    /// Key matched by InitSaveSlotTable.Find.
    /// </summary>
    public int id;
    public bool useData;
    public string titleText;
    public string dateText;
    public int lastGameSection;
    public int lastGameChapter;
    public int lastPlayerX;
    public int lastPlayerY;
    public int lastMapId;
    public int lastRotate;
    public int lastShape;
    public int lastMusic;
    public bool isInterlude;
    public int lastElevatorState;
}
