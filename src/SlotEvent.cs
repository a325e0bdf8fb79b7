/*
 * Holds one CurrentEvent row copied for a save slot: initialize stamps the slot id, then copies
 * the event's id, eventId, map, order, type, command and text fields into this serializable
 * object.
 */
using System;

/// <summary>
/// A CurrentEvent row stored with a save slot.
/// </summary>
[Serializable]
public class SlotEvent
{
    public int slotId;
    public int id;
    public int eventId;
    public int mapId;
    public int orderId;
    public int eventType;
    public string eventCommand;
    public string mainText;

    /// <summary>
    /// currentEvent is read directly, so it must not be null.
    /// </summary>
    public void initialize(int slotId, CurrentEvent currentEvent)
    {
        this.slotId = slotId;
        this.id = currentEvent.id;
        this.eventId = currentEvent.eventId;
        this.mapId = currentEvent.mapId;
        this.orderId = currentEvent.orderId;
        this.eventType = currentEvent.eventType;
        this.eventCommand = currentEvent.eventCommand;
        this.mainText = currentEvent.mainText;
    }
}
