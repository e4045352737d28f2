// Stand-in for the Upsight ("more games" and app-open tracking) plug-in's Upsight class. The ad
// service is not rebuilt: each call the game makes is only written to the log (Debug.Log).
using System.Collections.Generic;
using UnityEngine;

public static class Upsight
{
    public static void requestAppOpen()
    {
        Debug.Log("Upsight: requestAppOpen");
    }

    public static void sendContentRequest(string placement, bool showsOverlayImmediately, bool shouldAnimate, Dictionary<string, object> parameters)
    {
        Debug.Log("Upsight: sendContentRequest " + placement);
    }
}
