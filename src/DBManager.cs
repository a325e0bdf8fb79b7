using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads and writes the save data (DataManager.sv) against the master tables (Res.Master). Every
/// method that changes the save writes it to disk.
/// </summary>
public class DBManager : SingletonMonoBehaviour<DBManager>
{
	private const int SlotCount = 8;

	// Game state ids.
	private const int GameClearState = 0;
	private const int FirstTimeStartState = 3;

	// ---------- Game state ---------- //

	public void ReadGameState()
	{
		SaveData sv = DataManager.sv;
		if (sv.gameStates.Count == 0)
		{
			sv.gameStates = Res.Master.initGameStateTable.GetGameStates();
			DataManager.Save();
		}
		RefreshCurrentGameState();
	}

	public void WriteGameState(int id, int value1)
	{
		FindGameState(id).value1 = value1;
		DataManager.Save();
		RefreshCurrentGameState();
	}

	private GameState FindGameState(int id)
	{
		foreach (GameState state in DataManager.sv.gameStates)
		{
			if (state.id == id)
			{
				return state;
			}
		}
		return null;
	}

	private void RefreshCurrentGameState()
	{
		CurrentState.GameClear = FindGameState(GameClearState).value1 == 1;
		CurrentState.FirstTimeStart = FindGameState(FirstTimeStartState).value1 == 1;
	}

	// ---------- Save slots ---------- //

	public void LoadSaveSlotTextData()
	{
		SaveData sv = DataManager.sv;
		if (sv.saveSlots.Count == 0)
		{
			sv.saveSlots = Res.Master.initSaveSlotTable.GetSaveSlots();
			DataManager.Save();
		}
		RefreshSaveSlotText();
	}

	/// <summary>
	/// Stores the slot under slot.id together with copies of the current event and object tables.
	/// </summary>
	public void WriteSaveSlotData(SaveSlot slot)
	{
		SaveData sv = DataManager.sv;
		sv.saveSlots[sv.saveSlots.FindIndex(s => s.id == slot.id)] = slot;

		sv.slotEvents.RemoveAll(e => e.slotId == slot.id);
		foreach (CurrentEvent currentEvent in sv.currentEvents)
		{
			SlotEvent slotEvent = new SlotEvent();
			slotEvent.initialize(slot.id, currentEvent);
			sv.slotEvents.Add(slotEvent);
		}

		sv.slotMapObjs.RemoveAll(o => o.slotId == slot.id);
		foreach (CurrentMapObj currentMapObj in sv.currentMapObjs)
		{
			SlotMapObj slotMapObj = new SlotMapObj();
			slotMapObj.initialize(slot.id, currentMapObj);
			sv.slotMapObjs.Add(slotMapObj);
		}

		RefreshSaveSlotText();
		DataManager.Save();
	}

	/// <summary>
	/// Puts slot i's story position into readData. The tables come from ReadAndCopySaveData.
	/// </summary>
	public void ReadSaveSlotData(int i)
	{
		SaveSlot slot = FindSaveSlot(i);
		ReadData readData = DataManager.sv.readData;
		readData.LastGameSection = slot.lastGameSection;
		readData.LastGameChapter = slot.lastGameChapter;
		readData.LastGridPositionX = slot.lastPlayerX;
		readData.LastGridPositionY = slot.lastPlayerY;
		readData.LastMapId = slot.lastMapId;
		readData.LastRotate = slot.lastRotate;
		readData.LastShape = slot.lastShape;
		readData.LastMusic = slot.lastMusic;
		readData.IsInterlude = slot.isInterlude;
		readData.LastElevatorState = slot.lastElevatorState;
		DataManager.Save();
	}

	public void ReadAndCopySaveData(int i)
	{
		SaveData sv = DataManager.sv;

		List<CurrentEvent> events = new List<CurrentEvent>();
		foreach (SlotEvent slotEvent in sv.slotEvents)
		{
			if (slotEvent.slotId == i)
			{
				CurrentEvent currentEvent = new CurrentEvent();
				currentEvent.initialize(slotEvent);
				events.Add(currentEvent);
			}
		}

		List<CurrentMapObj> mapObjs = new List<CurrentMapObj>();
		foreach (SlotMapObj slotMapObj in sv.slotMapObjs)
		{
			if (slotMapObj.slotId == i)
			{
				CurrentMapObj currentMapObj = new CurrentMapObj();
				currentMapObj.initialize(slotMapObj);
				mapObjs.Add(currentMapObj);
			}
		}

		sv.currentEvents = events;
		sv.currentMapObjs = mapObjs;
		DataManager.Save();
	}

	private SaveSlot FindSaveSlot(int id)
	{
		foreach (SaveSlot slot in DataManager.sv.saveSlots)
		{
			if (slot.id == id)
			{
				return slot;
			}
		}
		return null;
	}

	private void RefreshSaveSlotText()
	{
		for (int i = 0; i < SlotCount; i++)
		{
			SaveSlot slot = FindSaveSlot(i);
			CurrentState.SaveSlotUse[i] = slot != null && slot.useData;
			CurrentState.SaveSlotTitle[i] = slot != null ? slot.titleText : string.Empty;
			CurrentState.SaveSlotDate[i] = slot != null ? slot.dateText : string.Empty;
		}
	}

	// ---------- Current tables ---------- //

	/// <summary>
	/// Replaces the current events with the rows of readData.LastGameSection, in the saved
	/// language. tileId (the running event) does not change the result.
	/// </summary>
	public void ChangeCurrentEventTable(int tileId)
	{
		SaveData sv = DataManager.sv;
		List<CurrentEvent> events = new List<CurrentEvent>();
		foreach (EventFlow eventFlow in Res.Master.eventFlow.FindGameSection(sv.readData.LastGameSection))
		{
			CurrentEvent currentEvent = new CurrentEvent();
			currentEvent.initialize(eventFlow, sv.readDataOnDLC.language);
			events.Add(currentEvent);
		}
		sv.currentEvents = events;
		DataManager.Save();
	}

	public void ChangeCurrentMapObjTable()
	{
		SaveData sv = DataManager.sv;
		List<CurrentMapObj> mapObjs = new List<CurrentMapObj>();
		foreach (MapObjFlow mapObjFlow in Res.Master.mapObjFlow.FindGameSection(sv.readData.LastGameSection))
		{
			CurrentMapObj currentMapObj = new CurrentMapObj();
			currentMapObj.initialize(mapObjFlow);
			mapObjs.Add(currentMapObj);
		}
		sv.currentMapObjs = mapObjs;
		DataManager.Save();
	}

	// ---------- Events ---------- //

	/// <summary>
	/// Builds EventManager's node sequences for the current map: one per eventId (in first-seen
	/// order), its nodes in orderId order.
	/// </summary>
	public void UpdateDBEvent()
	{
		SaveData sv = DataManager.sv;
		EventManager eventManager = SingletonMonoBehaviour<EventManager>.Instance;
		// GroupBy keeps the first-seen order of the groups and the table order within each, and
		// OrderBy is stable, so rows with the same orderId keep their table order.
		foreach (IGrouping<int, CurrentEvent> group in sv.currentEvents.Where(e => e.mapId == sv.readData.LastMapId).GroupBy(e => e.eventId))
		{
			List<CurrentEvent> rows = group.OrderBy(e => e.orderId).ToList();
			eventManager.CreateEventNodeClass(group.Key, rows.Count);
			for (int i = 0; i < rows.Count; i++)
			{
				AddEventNode(eventManager, group.Key, i, rows[i]);
			}
		}
	}

	/// <summary>
	/// eventType numbers the builders in the order EventManager declares them.
	/// </summary>
	private void AddEventNode(EventManager em, int id, int i, CurrentEvent row)
	{
		string command = row.eventCommand;
		string mainText = row.mainText;
		switch (row.eventType)
		{
			case 0: em.AddTalkEvent(id, i, command, mainText); break;
			case 1: em.AddProceedEvent(id, i, int.Parse(mainText), command == "1"); break;
			case 2: em.AddMoveEvent(id, i, mainText, int.Parse(command)); break;
			case 3: em.AddMoveEvent(id, i, mainText, int.Parse(command), relative: true); break;
			case 4: em.AddSceneEffectEvent(id, i, mainText); break;
			case 5: em.AddMapMoveAndSceneEffectEvent(id, i, mainText); break;
			case 6: em.AddChangePlayerImageEvent(id, i, mainText); break;
			case 7: em.AddMoveCameraEvent(id, i, mainText); break;
			case 8: em.AddReturnCameraEvent(id, i, mainText); break;
			case 9: em.AddLeaveCameraEvent(id, i); break;
			case 10: em.AddRotateEvent(id, i, mainText); break;
			case 11: em.AddRotateEvent(id, i, mainText, relative: true); break;
			case 12: em.AddBalloonAnimEvent(id, i, mainText); break;
			case 13: em.AddDeleteChrEvent(id, i, mainText); break;
			case 14: em.AddWaitTimeEvent(id, i, mainText); break;
			case 15: em.AddCreateNewChrEvent(id, i, mainText); break;
			case 16: em.AddSoundClipEvent(id, i, mainText); break;
			case 17: em.AddTitleCallEvent(id, i, mainText); break;
			case 18: em.AddImmediatelyMove(id, i, mainText); break;
			case 19: em.AddSceneEffect2Event(id, i, int.Parse(mainText)); break;
			case 20: em.AddIdleForNextTouchEvent(id, i, mainText); break;
			case 21: em.AddSeriesMoveEvent(id, i, mainText); break;
			case 22: em.AddMotionAnimEvent(id, i, mainText); break;
			case 23: em.AddExtraMoveEvent(id, i, mainText); break;
			case 24: em.AddLayerSetEvent(id, i, mainText); break;
			case 25: em.AddChangeMapImageSetEvent(id, i, int.Parse(mainText)); break;
			case 26: em.AddControlElevatorEvent(id, i, int.Parse(mainText)); break;
			case 27: em.AddViewDateTextEvent(id, i, mainText); break;
			case 28: em.AddChangeMapTitleTextEvent(id, i, mainText); break;
		}
	}

	// ---------- Map move ---------- //

	/// <summary>
	/// Where an entrance leads, as { mapId, posX, posY, rotate }.
	/// </summary>
	public int[] SelectMapMoveEvent(int entranceId)
	{
		MapMoveEvent row = Res.Master.mapMoveEvent.Find(entranceId);
		return new int[] { row.mapId, row.posX, row.posY, row.rotate };
	}
}
