// Stand-in for the Umeng analytics SDK: no analytics server here; each event is printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void EventObject(string eventId, Dictionary<string, object> attributes)
        {
            Debug.Log("Umeng: event " + eventId + " " + string.Join(" ", attributes.Select(a => a.Key + "=" + a.Value)));
        }
    }
}
