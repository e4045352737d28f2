// Stand-in for the UniRate plug-in (the "rate this app" prompt). The rating service is not
// rebuilt: each call the game makes is only written to the log (Debug.Log).
using UnityEngine;

public class UniRate
{
    static readonly UniRate instance = new UniRate();

    public static UniRate Instance
    {
        get { return instance; }
    }

    public void RateIfNetworkAvailable()
    {
        Debug.Log("UniRate: RateIfNetworkAvailable");
    }
}
