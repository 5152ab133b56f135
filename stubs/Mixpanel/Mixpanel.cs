// Stand-in for the Mixpanel analytics client script: no analytics server is here; events are kept in memory with the
// super properties and the user's id, and printed when logging is on.
using System.Collections.Generic;
using UnityEngine;

public class Mixpanel
{
    public static bool EnableLogging { get; set; }
    public static string Token { get; set; }
    public static string DistinctID { get; set; }
    public static Dictionary<string, object> SuperProperties { get; } = new Dictionary<string, object>();

    /// <summary>The events sent, each with its properties and the super properties at that time.</summary>
    public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Sent = new List<KeyValuePair<string, Dictionary<string, object>>>();

    public static void CreateNewUser(long id) { DistinctID = id.ToString(); }

    public static void CreateAlias(string alias) { DistinctID = alias; }

    public static void SendEvent(string eventName, Dictionary<string, object> properties, object callback)
    {
        var all = new Dictionary<string, object>(SuperProperties) { { "distinct_id", DistinctID } };
        foreach (var p in properties) all[p.Key] = p.Value;
        Sent.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, all));
        if (EnableLogging) Debug.Log("Mixpanel: " + eventName);
    }
}
