// Stands in for the Google Analytics plug-in (GoogleAnalyticsV4.LogEvent with an EventHitBuilder):
// each event is logged and kept in the events list instead of being sent.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    /// <summary>Every logged event, as "category/action/label/value".</summary>
    public List<string> events = new List<string>();

    public void LogEvent(EventHitBuilder builder)
    {
        string e = builder.ToString();
        Debug.Log("Analytics event: " + e);
        events.Add(e);
    }
}

public class EventHitBuilder
{
    string category = "", action = "", label = "";
    long value;

    public EventHitBuilder SetEventCategory(string category) { this.category = category; return this; }
    public EventHitBuilder SetEventAction(string action) { this.action = action; return this; }
    public EventHitBuilder SetEventLabel(string label) { this.label = label; return this; }
    public EventHitBuilder SetEventValue(long value) { this.value = value; return this; }

    public override string ToString() { return category + "/" + action + "/" + label + "/" + value; }
}
