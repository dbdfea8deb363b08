// Stand-in for the Android plug-in's Google Analytics (AndroidGoogleAnalytics): what is sent is logged.
using UnityEngine;

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
    public void StartTracking()
    {
        Debug.Log("GA: tracking started");
    }

    public void SendEvent(string category, string action, string label, long value)
    {
        Debug.Log("GA event: " + category + " / " + action + " / " + label + " / " + value);
    }

    public void SendView(string title)
    {
        Debug.Log("GA view: " + title);
    }
}
