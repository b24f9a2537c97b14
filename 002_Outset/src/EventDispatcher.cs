using System.Collections.Generic;

/// <summary>
/// The game's event bus: handlers register under a string key, and SendEvent hands them the
/// arguments and returns what they answer (null when no handler answered).
/// </summary>
public static class EventDispatcher
{
    public delegate object[] OnEvent(bool hasCallback, params object[] options);

    private static Dictionary<string, List<OnEvent>> _handlers = new Dictionary<string, List<OnEvent>>();

    public static void RegEvent(string key, OnEvent handler)
    {
        List<OnEvent> list;
        if (!_handlers.TryGetValue(key, out list))
        {
            list = new List<OnEvent>();
            _handlers.Add(key, list);
        }
        list.Add(handler);
    }

    public static void UnRegEvent(string key, OnEvent handler)
    {
        List<OnEvent> list;
        if (_handlers.TryGetValue(key, out list))
        {
            list.Remove(handler);
        }
    }

    /// <summary>
    /// Calls every handler of the key in registration order; the last non-null answer is returned.
    /// </summary>
    public static object[] SendEvent(string key, params object[] args)
    {
        object[] result = null;
        List<OnEvent> list;
        if (_handlers.TryGetValue(key, out list))
        {
            foreach (OnEvent handler in list.ToArray())
            {
                object[] answer = handler(false, args);
                if (answer != null)
                {
                    result = answer;
                }
            }
        }
        return result;
    }

    public static void CallBackFunc(string key)
    {
        SendEvent(key);
    }
}
