/*
 * String-keyed event bus. On wraps each typed callback in an Action<object> that casts the
 * argument, and records that wrapper under the pair of event name and original delegate so Off can
 * find it. Emit calls a snapshot of the listener list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Emitter
{

    public class Event
    {

    }
    Dictionary<string, List<Action<object>>> eventMap = new Dictionary<string, List<Action<object>>>();
    Dictionary<Tuple<string, Delegate>, Action<object>> wrapperMap = new Dictionary<Tuple<string, Delegate>, Action<object>>();
    public void Emit<T>(string eventName, T arg)
    {
        List<Action<object>> eventList;
        if (!eventMap.TryGetValue(eventName, out eventList))
        {
            return;
        }
        // Copying the list first lets a handler, such as a Once wrapper calling Off, change the
        // list during the loop without skipping entries. Listeners added during an Emit wait for
        // the next one.
        eventList = new List<Action<object>>(eventList);

        for (int i = 0; i < eventList.Count; i++)
        {
            eventList[i](arg);
        }
    }

    public void Emit(string eventName)
    {
        // Listeners of a parameterless event receive a new Event, so their type parameter must
        // accept that cast, such as Event or object.
        this.Emit(eventName, new Event());
    }

    /// <summary>
    /// 只执行一次
    /// </summary>
    public void Once<T>(string eventName, Action<T> callback)
    {
        Action<T> cb = null;
        cb = (T args) =>
        {
            callback(args);
            // Off is given cb, the delegate On stored, so this wrapper is the one removed.
            this.Off(eventName, cb);
        };
        this.On(eventName, cb);
    }

    public void On<T>(string eventName, Action<T> callback)
    {
        Action<object> _cb = null;
        _cb = (object args) =>
        {
            callback((T)args);
        };
        // Registering the same delegate twice under one name overwrites this entry. Off then
        // removes only the latest wrapper, and the earlier one keeps firing.
        wrapperMap[Tuple.Create<string, Delegate>(eventName, callback)] = _cb;
        List<Action<object>> eventList;
        if (eventMap.TryGetValue(eventName, out eventList))
        {
            eventList.Add(_cb);
            return;
        }
        eventList = new List<Action<object>>();
        eventList.Add(_cb);
        eventMap.Add(eventName, eventList);
    }

    public void Off<T>(string eventName, Action<T> callback)
    {
        List<Action<object>> eventList;
        if (!eventMap.TryGetValue(eventName, out eventList))
        {
            return;
        }
        Tuple<string, Delegate> key = Tuple.Create<string, Delegate>(eventName, callback);
        Action<object> _cb;
        if (wrapperMap.TryGetValue(key, out _cb))
        {
            eventList.Remove(_cb);
            wrapperMap.Remove(key);
        }
    }
}
