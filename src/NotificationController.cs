/*
 * Delivers messages by uint id to the handlers registered for that id, each message wrapped in a
 * Notification that holds a sender and a parameter array. Handlers are kept per id without
 * duplicates, and sending an id that has no handlers does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A message sent through NotificationController: who sent it and what it carries.
/// </summary>
public class Notification
{
    public GameObject sender;
    public object[] param;

    public Notification(GameObject sender, object[] param)
    {
        this.sender = sender;
        this.param = param;
    }
}

/// <summary>
/// Routes messages by id to the listeners registered for that id.
/// </summary>
public class NotificationController : Singleton<NotificationController>
{
    public delegate void NotificationDelegate(Notification notification);

    /// <summary>
    /// Each id's list is made on its first registration and stays in the map after it empties.
    /// </summary>
    private readonly Dictionary<uint, List<NotificationDelegate>> listeners = new Dictionary<uint, List<NotificationDelegate>>();

    public void AddNotificationListener(uint id, NotificationDelegate handler)
    {
        List<NotificationDelegate> list;
        if (!listeners.TryGetValue(id, out list))
        {
            list = new List<NotificationDelegate>();
            listeners[id] = list;
        }
        // A handler added twice for one id is still called only once per message.
        if (!list.Contains(handler))
        {
            list.Add(handler);
        }
    }

    public void RemoveEventListener(uint id, NotificationDelegate handler)
    {
        List<NotificationDelegate> list;
        if (listeners.TryGetValue(id, out list))
        {
            list.Remove(handler);
        }
    }

    public void SendNotification(uint id)
    {
        // The parameter array is empty rather than null, so handlers can check param.Length.
        Send(id, new Notification(null, new object[0]));
    }

    public void SendNotification(uint id, GameObject sender)
    {
        Send(id, new Notification(sender, new object[0]));
    }

    public void SendNotification(uint id, object param)
    {
        Send(id, new Notification(null, new object[] { param }));
    }

    public void SendNotification(uint id, params object[] param)
    {
        Send(id, new Notification(null, param));
    }

    private void Send(uint id, Notification notification)
    {
        List<NotificationDelegate> list;
        if (!listeners.TryGetValue(id, out list))
        {
            return;
        }
        // Handlers run on a copy of the list, so they can add or remove listeners while it runs; a
        // handler removed mid-send still gets this message.
        foreach (NotificationDelegate handler in list.ToArray())
        {
            handler(notification);
        }
    }
}
