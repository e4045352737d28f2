/*
 * A buoy whose mass is fixed at 100000.
 */
using UnityEngine;

public class ImmoveableBuoy : Buoy
{
    public override float		Mass
    {
        get
        {
            return 100000.0f;
        }
    }
}
