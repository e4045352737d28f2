// Stand-in for the Flurry analytics plug-in's FlurryAgent. Analytics is not rebuilt: each call
// the game makes is only written to the log (Debug.Log).
using UnityEngine;

public class FlurryAgent
{
    static readonly FlurryAgent instance = new FlurryAgent();

    public static FlurryAgent Instance
    {
        get { return instance; }
    }

    public void onStartSession(string apiKey)
    {
        Debug.Log("Flurry: onStartSession " + apiKey);
    }

    public void onEndSession()
    {
        Debug.Log("Flurry: onEndSession");
    }

    public void logEvent(string eventName)
    {
        Debug.Log("Flurry: logEvent " + eventName);
    }

    public void logEvent(string eventName, string parameterName, string parameterValue)
    {
        Debug.Log("Flurry: logEvent " + eventName + " (" + parameterName + "=" + parameterValue + ")");
    }
}
