/*
 * Stores one save slot as a serializable record of public fields: its id, its two label texts, and
 * the story and map position it restores. initialize assigns all fourteen fields in one call, each
 * from the parameter of the same name, so an existing slot object can be filled in place.
 */
using System;

/// <summary>
/// One save slot: its label and the story position it restores (InitSaveSlot's fields).
/// </summary>
[Serializable]
public class SaveSlot
{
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

    // Parameters in field order.
    public void initialize(int id, bool useData, string titleText, string dateText, int lastGameSection, int lastGameChapter, int lastPlayerX, int lastPlayerY, int lastMapId, int lastRotate, int lastShape, int lastMusic, bool isInterlude, int lastElevatorState)
    {
        // Every value is stored as given, with no range or null checks, so a null titleText or
        // dateText stays null.
        this.id = id;
        this.useData = useData;
        this.titleText = titleText;
        this.dateText = dateText;
        this.lastGameSection = lastGameSection;
        this.lastGameChapter = lastGameChapter;
        this.lastPlayerX = lastPlayerX;
        this.lastPlayerY = lastPlayerY;
        this.lastMapId = lastMapId;
        this.lastRotate = lastRotate;
        this.lastShape = lastShape;
        this.lastMusic = lastMusic;
        this.isInterlude = isInterlude;
        this.lastElevatorState = lastElevatorState;
    }
}
