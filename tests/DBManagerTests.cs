/*
 * Tests DBManager, fetched from its singleton, against the in-process engine. Each test starts
 * with InProcess.Reset and then works on the shared DataManager.sv. The first test writes a save
 * slot and reads it back, both into readData and into the current event and map-object tables.
 * Others build the event table for a section and language, and turn the current map's events into
 * EventManager entries. DataTests loads every map and every localized text, then builds every
 * event row under every language.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class DBManagerTests
{
    /// <summary>
    /// The getter asks the singleton on each use, so after InProcess.Reset it gives whatever
    /// instance the singleton holds at that moment.
    /// </summary>
    private static DBManager db
    {
        get { return SingletonMonoBehaviour<DBManager>.Instance; }
    }

    /// <summary>
    /// Parses the JSON written under the persistent data path, so a test can check what reached the
    /// file and not only the in-memory DataManager.sv.
    /// </summary>
    private static SaveData Saved()
    {
        return JsonUtility.FromJson<SaveData>(HostRun.SaveFile(StandIn.PersistentDataPath));
    }

    [Fact]
    public void ASlotWrittenIsReadBackIntoReadDataAndTheCurrentTables()
    {
        InProcess.Reset();
        SaveData sv = DataManager.sv;
        // Fills CurrentState's slot use flags, titles and dates from the save data; slot 2 must
        // start unused so that the True after the write shows the write itself.
        db.LoadSaveSlotTextData();
        Assert.False(CurrentState.SaveSlotUse[2]);
        // Builds section 1's event and map-object tables and keeps their ids, which slot 2 must
        // later carry back.
        sv.readData.LastGameSection = 1;
        db.ChangeCurrentEventTable(0);
        db.ChangeCurrentMapObjTable();
        List<int> sectionEvents = sv.currentEvents.Select(e => e.id).ToList();
        List<int> sectionObjects = sv.currentMapObjs.Select(o => o.objId).ToList();
        SaveSlot slot = new SaveSlot();
        // The ten values after the date come back, in this order, as readData's section, chapter,
        // grid x and y, map id, rotate, shape, music, interlude flag and elevator state, as the
        // tuple assertion below checks.
        slot.initialize(2, true, "Ch.1 Hall", "2026/12/14 10:00", 1, 1, 3, 4, 110, 2, 1, 2, false, 3);

        db.WriteSaveSlotData(slot);
        Assert.True(CurrentState.SaveSlotUse[2]);
        Assert.Equal("Ch.1 Hall", CurrentState.SaveSlotTitle[2]);
        Assert.Equal("2026/12/14 10:00", CurrentState.SaveSlotDate[2]);

        // The live tables are switched to section 0, so section 1's rows can only come back
        // through the two slot reads.
        sv.readData.LastGameSection = 0;
        db.ChangeCurrentEventTable(0);
        db.ChangeCurrentMapObjTable();
        // After both reads, readData and the current event and object lists must match what slot 2
        // was written with.
        db.ReadAndCopySaveData(2);
        db.ReadSaveSlotData(2);

        ReadData read = sv.readData;
        Assert.Equal((1, 1, 3, 4, 110, 2, 1, 2, false, 3), (read.LastGameSection, read.LastGameChapter, read.LastGridPositionX, read.LastGridPositionY, read.LastMapId, read.LastRotate, read.LastShape, read.LastMusic, read.IsInterlude, read.LastElevatorState));
        Assert.Equal(sectionEvents, sv.currentEvents.Select(e => e.id));
        Assert.Equal(sectionObjects, sv.currentMapObjs.Select(o => o.objId));
        // The save file also holds section 1's event ids, not section 0's.
        Assert.Equal(sectionEvents, Saved().currentEvents.Select(e => e.id));
    }

    [Fact]
    public void TheEventTableTakesTheSectionsRowsInTheSavedLanguage()
    {
        InProcess.Reset();
        // The language picks the text column copied into mainText; with EN it must be mainTextEN,
        // row for row.
        DataManager.sv.readDataOnDLC.language = Language.EN;
        DataManager.sv.readData.LastGameSection = 1;

        db.ChangeCurrentEventTable(0);

        List<EventFlow> rows = Res.Master.eventFlow.FindGameSection(1);
        // Guards against a vacuous pass, since two empty lists would also compare equal.
        Assert.NotEmpty(rows);
        Assert.Equal(rows.Select(r => r.id), DataManager.sv.currentEvents.Select(e => e.id));
        Assert.Equal(rows.Select(r => r.mainTextEN), DataManager.sv.currentEvents.Select(e => e.mainText));
    }

    [Fact]
    public void UpdateDBEventBuildsTheCurrentMapsEventsInOrderIdOrder()
    {
        InProcess.Reset();
        // Bare objects the event run writes to are built by hand; the map title Text is where the
        // title row's text is read back.
        MapManager map = new GameObject("MapManager").AddComponent<MapManager>();
        map.CurrentMapText = new GameObject("MapTitle").AddComponent<Text>();
        GameObject player = new GameObject("Player");
        player.AddComponent<MapObject>();
        player.AddComponent<Player>();
        EventManager events = new GameObject("EventManager").AddComponent<EventManager>();
        DataManager.sv.readData.LastMapId = 109;
        // Three type-28 rows whose mainText is the title: event 5 twice on map 109, listed with
        // orderId 1 before 0, and event 6 on map 110.
        DataManager.sv.currentEvents = new List<CurrentEvent> { TitleRow(5, 109, 1, "B"), TitleRow(6, 110, 0, "C"), TitleRow(5, 109, 0, "A") };

        // Only rows for LastMapId 109 become entries, so event 6 has none and event 5 gets two
        // nodes.
        db.UpdateDBEvent();
        Assert.Equal(2, events.eventDic[5].Length);
        Assert.False(events.eventDic.ContainsKey(6));

        // B is the orderId 1 row; if the nodes ran in list order the title would end as A, so this
        // shows they ran 0 then 1.
        events.ExecuteNewEventNode(5);
        Assert.Equal("B", map.CurrentMapText.text);
        Assert.Equal(EventManager.eStatus.Idle, events.state);
    }

    /// <summary>
    /// Wraps a SlotEvent row with CurrentEvent.initialize, the form the current tables hold; every
    /// row here uses type 28 and command "0".
    /// </summary>
    private static CurrentEvent TitleRow(int eventId, int mapId, int orderId, string title)
    {
        SlotEvent row = new SlotEvent();
        row.eventId = eventId;
        row.mapId = mapId;
        row.orderId = orderId;
        row.eventType = 28;
        row.eventCommand = "0";
        row.mainText = title;
        CurrentEvent currentEvent = new CurrentEvent();
        currentEvent.initialize(row);
        return currentEvent;
    }
}

[Collection("Engine")]
public class DataTests
{
    [Fact]
    public void EveryTableLoadsAndEveryEventRowBuildsForItsMapAndSection()
    {
        InProcess.Reset();
        MasterDataManager master = Res.Master;
        // Spot check that localized text 237 exists before the full sweep.
        Assert.NotNull(NonDestoryManager.Instance.localize_text.GetParam(237));
        foreach (MapData map in master.mapData.rows)
        {
            TMXLoader loader = new TMXLoader();
            // Each map's TMX loader coroutine is run to completion, and layer 0 must carry a
            // non-empty title.
            InProcess.Run(loader.Load(map.mapId.ToString(), map.mapId));
            Assert.NotEmpty(loader.GetLayer(0).MapTitle);
        }
        foreach (LocalizeParam text in NonDestoryManager.Instance.localize_text.rows)
        {
            // Every localized row must have text in every Language value.
            Assert.All((Language[])Enum.GetValues(typeof(Language)), language => Assert.NotEmpty(text.GetText(language)));
        }
        EventManager events = new GameObject("EventManager").AddComponent<EventManager>();
        SaveData sv = DataManager.sv;
        foreach (Language language in (Language[])Enum.GetValues(typeof(Language)))
        {
            sv.readDataOnDLC.language = language;
            foreach (EventFlow row in master.eventFlow.rows)
            {
                // The section and map are set to the row's own and InitializeEventManager runs
                // before each row, so every row is built from its own section's table.
                sv.readData.LastGameSection = row.gameSection;
                sv.readData.LastMapId = row.mapId;
                events.InitializeEventManager();
                SingletonMonoBehaviour<DBManager>.Instance.ChangeCurrentEventTable(0);

                SingletonMonoBehaviour<DBManager>.Instance.UpdateDBEvent();

                // A missing entry for the row's event id would throw and fail the test as well.
                Assert.DoesNotContain(null, events.eventDic[row.eventId]);
            }
        }
    }
}
