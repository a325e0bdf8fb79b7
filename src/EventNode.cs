using System;

/// <summary>
/// One step of an event sequence (EventManager.eventDic); ExecuteEvent runs it.
/// </summary>
public class EventNode
{
    private Action action;

    public EventNode(Action action)
    {
        this.action = action;
    }

    public void ExecuteEvent()
    {
        action();
    }
}
