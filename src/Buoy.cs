/*
 * A nearly stationary practice target: after BaseShip's Awake it drops armor to 2 and the turn and
 * speed limits to 0.01, uses two shields of 3, and its larger radius enlarges its hyperjump flash.
 */
using UnityEngine;

public class Buoy : BaseShip, ITriggerReceiver {
    public override float Mass
    {
        get
        {
            return 15;
        }
    }

    protected override void Awake() {
		base.Awake();
		
		maxArmor = 2f;
		armor = maxArmor;
		
		turnAcceleration = 0.01f;
		turnMaxSpeed = 0.01f;
		
		// The SpeedMax target set in base.Awake was 20; UpdateSpeed clamps it down to this value
		// each frame.
		speedMax = 0.01f;

        if (objectName == "DEFAULT") { objectName = "BUOY"; }
        if (objectType == "DEFAULT") { objectType = "PRACTICE TARGET"; }
	}

    protected override void CreateShields() {
        shields = new Shields(2, transform);
        shields.SetAllShieldsAndMaxStrengths(3.0f);
    }

    public override float InnerBoundingRadius
    {
        get { return 5.5f; }
    }
}
