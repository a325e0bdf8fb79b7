using System;
using System.Collections.Generic;

/// <summary>
/// Root of savedata.json (DataManager.sv): the running game, settings, the current event and
/// object tables, game states, and the 8 save slots with their own copies of the tables.
/// </summary>
[Serializable]
public class SaveData
{
	public ReadData readData = new ReadData();

	public ReadDataOnDLC readDataOnDLC = new ReadDataOnDLC();

	public List<CurrentEvent> currentEvents = new List<CurrentEvent>();

	public List<CurrentMapObj> currentMapObjs = new List<CurrentMapObj>();

	public List<GameState> gameStates = new List<GameState>();

	public List<SaveSlot> saveSlots = new List<SaveSlot>();

	public List<SlotEvent> slotEvents = new List<SlotEvent>();

	public List<SlotMapObj> slotMapObjs = new List<SlotMapObj>();
}
