// Stand-in for the Google Analytics plugin: each event hit is printed.
using UnityEngine;

public class GoogleAnalytics
{
    public static readonly GoogleAnalytics Client = new GoogleAnalytics();

    public void SendEventHit(string category, string action, string label, long value = 0, bool nonInteraction = false)
    {
        Engine.Print("[analytics] " + category + " / " + action + " / " + label + " / " + value);
    }
}
