/*
 * Heavy enemy fighter with the same stats on every difficulty: 40 armor, 35 on each of four
 * shields, a top speed of 15 with a 120 afterburner, and guns set to fire together.
 */
using UnityEngine;

public class EnemyFighterHeavy : BaseFighter
{
    
    protected override void Awake()
    {

        base.Awake();

        if (objectName == "DEFAULT") { objectName = "REGAL"; }
        if (objectType == "DEFAULT") { objectType = "HEAVY FIGHTER"; }


        this.turnAcceleration = 400.00f;
        this.turnMaxSpeed = 70.00f;
        this.speedAcceleration = 10;
        this.speedMax = 15.00f;


        this.maxArmor = 40.00f;
        this.armor = this.maxArmor;

        this.afterburnerSpeedMax = 120;

        this.pitchMax = 2;

        CurrentFiringMode = FiringMode.FIRING_MODE_TOGETHER;
    }

    protected override void CreateShields()
    {
        shields = new Shields(4, transform);

        shields.SetAllShieldsAndMaxStrengths(35.0f);
    }
}
