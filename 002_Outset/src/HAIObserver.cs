using System;
using System.Collections.Generic;

/// <summary>
/// Listeners of a unit's AI events by flag; Notify calls them with the start/end flag and data.
/// </summary>
public class HAIObserver
{
    private readonly Dictionary<HAIEventFlag, Action<bool, object>> _observers = new Dictionary<HAIEventFlag, Action<bool, object>>();

    public void AddObserver(HAIEventFlag flag, Action<bool, object> observer)
    {
        Action<bool, object> list;
        _observers.TryGetValue(flag, out list);
        _observers[flag] = list + observer;
    }

    public void DelObserver(HAIEventFlag flag, Action<bool, object> observer)
    {
        Action<bool, object> list;
        if (_observers.TryGetValue(flag, out list))
        {
            _observers[flag] = list - observer;
        }
    }

    public void Notify(HAIEventFlag flag, bool isStart, object data)
    {
        Action<bool, object> list;
        if (_observers.TryGetValue(flag, out list) && list != null)
        {
            list(isStart, data);
        }
    }
}
