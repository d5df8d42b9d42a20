// Stand-in for Google Universal Analytics for Unity: each event hit is kept in memory and printed;
// nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public class GoogleUniversalAnalytics
{
    public static GoogleUniversalAnalytics Instance { get; } = new GoogleUniversalAnalytics();
    public readonly List<string> hits = new List<string>();

    public void sendEventHit(string eventCategory, string eventAction, string eventLabel = null, int eventValue = -1)
    {
        var hit = eventCategory + " / " + eventAction + " / " + eventLabel + " / " + eventValue;
        hits.Add(hit);
        Debug.Log("[Analytics] " + hit);
    }
}
