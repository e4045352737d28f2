/*
 * Sets up a friendly freighter that counts as a capital ship with a fixed mass of one million.
 * After base setup it takes difficulty-based armor, slow turning and a top speed of 15, and logs
 * its armor. ExplodeShip marks it for deletion, spawns a freighter explosion matching the root
 * transform, and then sends the destroyed notification.
 */
using UnityEngine;

public class FriendlyFreighter : BaseShip, ITriggerReceiver
{
    public FriendlyFreighter()
    {
    }

    public override bool IsCapitalShip()
    {
        return true;
    }

    public override float Mass
    {
        get
        {
            return 1000000;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Normal gives 80; Hard and every other difficulty give 70.
        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
        {
            this.maxArmor = 80.0f;
        }
        else if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard)
        {
            this.maxArmor = 70.0f;
        }
        else
        {
            this.maxArmor = 70.0f;
        }

        armor = this.maxArmor;
        PS.Utils.Logger.Log("FREIGHTER, ARMOR: " + armor, "default");

        turnAcceleration = 5.0f;
        turnMaxSpeed = 10.0f;
        speedMax = 15.0f;
        speedAcceleration = 2.0f;

        // A placeholder name is cleared to empty, which leaves this freighter unnamed, while the
        // type becomes FREIGHTER.
        if (objectName == "DEFAULT")
        {
            objectName = string.Empty;
        }

        if (objectType == "DEFAULT")
        {
            objectType = "FREIGHTER";
        }
    }

    protected override void CreateShields()
    {
        shields = new Shields(2, this.transform);

        // Each of the two sections gets Normal 80, Hard 70, Extreme 65; unlisted difficulties keep
        // the constructor's strengths.
        switch (GameStateManager.Instance.CurrentState.difficulty)
        {
            case GameDifficulty.Normal:
                shields.SetAllShieldsAndMaxStrengths(80.0f);
                break;
            case GameDifficulty.Hard:
                shields.SetAllShieldsAndMaxStrengths(70.0f);
                break;
            case GameDifficulty.Extreme:
                shields.SetAllShieldsAndMaxStrengths(65.0f);
                break;
        }
    }

    public override float InnerBoundingRadius
    {
        get
        {
            return 45.0f;
        }
    }

    public override void ExplodeShip()
    {
        ActiveObj.markedForDeletion = true;

        GameObject explosion = Instantiate(Resources.Load("FX/CapShipExplosion/FriendlyFreighterExplosion")) as GameObject;
        // The explosion takes the root object's position, scale and rotation.
        explosion.transform.position = transform.position;
        explosion.transform.localScale = transform.localScale;
        explosion.transform.rotation = transform.rotation;

        OnObjectDestroyed();
    }
}
