// Stand-in for the AppsFlyer attribution plug-in (the global AppsFlyer class), with the members the
// game's scripts call. No attribution server is reached: the keys and the tracked events are kept
// and logged, until the app restarts.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    /// <summary>Not the plug-in's: one event as it was tracked.</summary>
    public sealed class TrackedEvent
    {
        public TrackedEvent(string name, IReadOnlyDictionary<string, string> values)
        {
            Name = name;
            Values = values;
        }

        public string Name { get; private set; }
        public IReadOnlyDictionary<string, string> Values { get; private set; }
    }

    static readonly List<TrackedEvent> trackedEvents = new List<TrackedEvent>();
    static string devKey;
    static string appId;

    static AppsFlyer()
    {
        Host.Resetting += () =>
        {
            trackedEvents.Clear();
            devKey = null;
            appId = null;
        };
    }

    /// <summary>Not the plug-in's: the events tracked so far, oldest first, for the host to read.</summary>
    public static IReadOnlyList<TrackedEvent> TrackedEvents
    {
        get { return trackedEvents.AsReadOnly(); }
    }

    public static void setAppsFlyerKey(string key)
    {
        devKey = key;
    }

    public static void setAppID(string appleAppId)
    {
        appId = appleAppId;
    }

    public static void init(string key, string callbackObject)
    {
        devKey = key;
        Debug.Log("AppsFlyer started (app " + appId + ", callbacks to " + callbackObject + ")");
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        var values = new Dictionary<string, string>(eventValues);
        trackedEvents.Add(new TrackedEvent(eventName, values));
        var parts = new List<string>();
        foreach (KeyValuePair<string, string> pair in values) parts.Add(pair.Key + "=" + pair.Value);
        Debug.Log("AppsFlyer event " + eventName + " {" + string.Join(", ", parts) + "}");
    }
}
