/*
 * Provides a minimal string-keyed event pattern. Event pairs a type string with an untyped
 * payload, EventListener forwards an Event to the handlers attached to OnEvent, and EventType
 * lists the type strings. Receivers must cast eventParams themselves.
 */
using UnityEngine;

public class Event
{
    public string eventType;
    public object eventParams;
    public Event(string eventType, object eventParams = null)
    {
        this.eventType = eventType;
        this.eventParams = eventParams;
    }
}
public class EventListener
{
    public delegate void EventListenerDelegate(Event evt);
    public event EventListenerDelegate OnEvent;

    public void Excute(Event evt)
    {
        // Does nothing when no handler is attached.
        OnEvent?.Invoke(evt);
    }
}
public class EventType
{
    public const string TASK_LOGIN = "login";//启动游戏事件
    public const string TASK_PASS_LEVEL = "pass_level";//关卡胜利
    public const string TASK_RED_CHALLENGE = "red_challenge";//挑战关卡
    public const string TASK_AD = "ad";//广告

    public const string TASK_UPDATE = "task_update";//任务更新
    public const string EQUIP_VIEW = "equip_view";//装备屏幕
    public const string UPDATETOPUI = "updatetopui";//上方UI更新 增加金币弹
    public const string UPDATELOADING = "updatedateloading";//loading under上方UI更新 增加金币弹
  
}
