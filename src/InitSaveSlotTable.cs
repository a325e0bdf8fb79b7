/*
 * Holds InitSaveSlot rows as a ScriptableObject. Find returns the first row with the given id, or
 * null. GetSaveSlots returns a new list holding one SaveSlot per row, in the same order, with all
 * fourteen fields copied.
 */
using System.Collections.Generic;
using UnityEngine;

public class InitSaveSlotTable : ScriptableObject
{
    public List<InitSaveSlot> rows = new List<InitSaveSlot>();

    // ---------- Find ---------- //

    public InitSaveSlot Find(int key0)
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

    // ---------- GetSaveSlots ---------- //

    public List<SaveSlot> GetSaveSlots()
    {
        List<SaveSlot> returnRows = new List<SaveSlot>();
        foreach (var initSaveSlot in rows)
        {
            // Each slot is a fresh object, so edits to returned slots never reach the asset rows.
            // A field added to both classes must also be copied here, or it keeps SaveSlot's
            // default.
            SaveSlot row = new SaveSlot();
            row.id = initSaveSlot.id;
            row.useData = initSaveSlot.useData;
            row.titleText = initSaveSlot.titleText;
            row.dateText = initSaveSlot.dateText;
            row.lastGameSection = initSaveSlot.lastGameSection;
            row.lastGameChapter = initSaveSlot.lastGameChapter;
            row.lastPlayerX = initSaveSlot.lastPlayerX;
            row.lastPlayerY = initSaveSlot.lastPlayerY;
            row.lastMapId = initSaveSlot.lastMapId;
            row.lastRotate = initSaveSlot.lastRotate;
            row.lastShape = initSaveSlot.lastShape;
            row.lastMusic = initSaveSlot.lastMusic;
            row.isInterlude = initSaveSlot.isInterlude;
            row.lastElevatorState = initSaveSlot.lastElevatorState;
            returnRows.Add(row);
        }
        return returnRows;
    }
}
