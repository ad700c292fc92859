// Stand-in for the analytics service: events become log lines.
using UnityEngine;

public static class AnalyticsIntegration
{
    public static void Init()
    {
        Debug.Log("[Analytics] Init");
    }

    public static void LogEvent(string eventName)
    {
        Debug.Log("[Analytics] " + eventName);
    }
}
