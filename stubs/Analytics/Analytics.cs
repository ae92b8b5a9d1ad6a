// Stand-in for the analytics SDKs (Facebook, Firebase, Adjust): each event is logged to the console.
using System.Collections.Generic;
using UnityEngine;

public static class Analytics
{
    public static void LogFacebookFirebaseEvent(string name, Dictionary<string, object> parameters = null)
    {
        Debug.Log("Analytics: event " + name);
    }

    public static void LogAdjustEvent(string token)
    {
        Debug.Log("Analytics: adjust " + token);
    }
}
