using System.Collections.Generic;
using calvivik;

namespace calvivik
{
    /// <summary>
    /// A Messenger listener; events carry no arguments.
    /// </summary>
    public delegate void Callback();
}

/// <summary>
/// Event hub: every listener added under a name runs when that name is broadcast.
/// </summary>
public static class Messenger
{
    static readonly Dictionary<string, Callback> listeners = new Dictionary<string, Callback>();

    public static void AddListener(string eventType, Callback handler)
    {
        listeners.TryGetValue(eventType, out Callback existing);
        listeners[eventType] = existing + handler;
    }

    public static void Broadcast(string eventType)
    {
        if (listeners.TryGetValue(eventType, out Callback callback))
        {
            callback();
        }
    }
}
