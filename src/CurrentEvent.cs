/*
 * Holds one event reduced to a single language, for runtime use. The EventFlow overload takes the
 * command and text for the given language through EventFlow's getters. The SlotEvent overload
 * copies all seven fields as they are.
 */
using System;
using UnityEngine;

[Serializable]
public class CurrentEvent
{
    public int id;
    public int eventId;
    public int mapId;
    public int orderId;
    public int eventType;
    public string eventCommand;
    public string mainText;

    public void initialize(EventFlow eventFlow, Language language)
    {
        // Languages with no case in EventFlow's getters get the base columns.
        string _eventCommand = eventFlow.GetEventCommand(language);
        string _mainText = eventFlow.GetMainText(language);

        this.id = eventFlow.id;
        this.eventId = eventFlow.eventId;
        this.mapId = eventFlow.mapId;
        this.orderId = eventFlow.orderId;
        this.eventType = eventFlow.eventType;
        this.eventCommand = _eventCommand;
        this.mainText = _mainText;
    }

    public void initialize(SlotEvent slotEvent)
    {
        this.id = slotEvent.id;
        this.eventId = slotEvent.eventId;
        this.mapId = slotEvent.mapId;
        this.orderId = slotEvent.orderId;
        this.eventType = slotEvent.eventType;
        this.eventCommand = slotEvent.eventCommand;
        this.mainText = slotEvent.mainText;
    }
}
