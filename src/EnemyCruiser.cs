/*
 * A stationary enemy capital ship with two torpedo bays, each holding slot transforms that carry
 * one torpedo apiece. Opening a bay door empties its slots, fills every slot with a fresh inert
 * torpedo and swings the door open over half a second. The Fire methods then launch one torpedo
 * per call from the first occupied slot. Closing a door only animates it, and Awake, CreateShields
 * and ExplodeShip set fixed armor, shields, near-zero movement and a matching explosion.
 */
using UnityEngine;

public class EnemyCruiser : CapitalShip, ITriggerReceiver
{
    public GameObject leftTorpedoBayDoor;
    public GameObject leftTorpedoBay;
    public GameObject rightTorpedoBayDoor;
    public GameObject rightTorpedoBay;
    public GameObject torpedoPrefab;

    /// <summary>
    /// Each torpedo's controller is handed this reference at the moment of launch, so reassigning
    /// it later does not retarget torpedoes already fired.
    /// </summary>
    public BaseShip targetShip;

    /// <summary>
    /// Reloads the left bay and then eases the door to local rotation (0, -60, 180) over 0.5 s; the
    /// destroyed-object check returns before anything is spawned on a cruiser that is already gone.
    /// </summary>
    public void OpenLeftDoor()
    {
        if (this.gameObject == null) { return; }
        ClearTorpedos(leftTorpedoBay);
        SetupTorpedos(leftTorpedoBay);
        iTween.RotateTo(leftTorpedoBayDoor, iTween.Hash(
            "rotation", new Vector3(0f, -60f, 180f),
            "time", 0.5f,
            "islocal", true,
            "easeType", iTween.EaseType.easeInOutQuad
            ));
    }

    public void OpenRightDoor()
    {
        if (this.gameObject == null) { return; }
        ClearTorpedos(rightTorpedoBay);
        SetupTorpedos(rightTorpedoBay);
        iTween.RotateTo(rightTorpedoBayDoor, iTween.Hash(
            "rotation", new Vector3(0f, 60f, 0f),
            "time", 0.5f,
            "islocal", true,
            "easeType", iTween.EaseType.easeInOutQuad
            ));
    }

    /// <summary>
    /// Returns the door to (0, 0, 180), keeping the roll of the open pose; torpedoes still in the
    /// bay stay loaded.
    /// </summary>
    public void CloseLeftDoor()
    {
        if (this.gameObject == null) { return; }
        iTween.RotateTo(leftTorpedoBayDoor, iTween.Hash(
            "rotation", new Vector3(0f, 0f, 180f),
            "time", 0.5f,
            "islocal", true,
            "easeType", iTween.EaseType.easeInOutQuad
            ));
    }

    public void CloseRightDoor()
    {
        if (this.gameObject == null) { return; }
        iTween.RotateTo(rightTorpedoBayDoor, iTween.Hash(
            "rotation", new Vector3(0f, 0f, 0f),
            "time", 0.5f,
            "islocal", true,
            "easeType", iTween.EaseType.easeInOutQuad
            ));
    }

    /// <summary>
    /// Scans the bay's slots in child order and fires the first one holding a torpedo. FireTorpedo
    /// unparents it, so the next call moves to the following slot. Returns false once every slot is
    /// empty or the bay has no slots.
    /// </summary>
    public bool FireLeftTorpedo()
    {
        if (this.gameObject == null) { return false; }

        foreach (Transform t in leftTorpedoBay.transform)
        {
            if (t.childCount > 0)
            {
                var torpedoTransform = t.GetChild(0);
                FireTorpedo(torpedoTransform);
                return true;
            }
        }
        return false;
    }

    public bool FireRightTorpedo()
    {
        if (this.gameObject == null) { return false; }

        foreach (Transform t in rightTorpedoBay.transform)
        {
            if (t.childCount > 0)
            {
                var torpedoTransform = t.GetChild(0);
                FireTorpedo(torpedoTransform);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Detaches the torpedo from its slot, re-enables the components SetupTorpedos switched off,
    /// launches it and gives it targetShip. Its colliders stay off until EnableColliders runs 0.8 s
    /// later.
    /// </summary>
    private void FireTorpedo(Transform t)
    {
        if (this.gameObject == null) { return; }

        t.parent = null;
        t.GetComponent<ActiveObject>().enabled = true;
        t.GetComponent<BaseShip>().enabled = true;
        t.GetComponent<CapShipTorpedo>().LaunchFromTube();
        t.GetComponent<CapShipTorpedoController>().enabled = true;
        t.GetComponent<CapShipTorpedoController>().targetShip = targetShip;
        GlobalTime.Invoke(t.gameObject, "EnableColliders", .8f, false);
    }

    /// <summary>
    /// Destroys anything parented under each slot, so torpedoes left from an earlier opening do not
    /// stay alongside the new ones.
    /// </summary>
    private void ClearTorpedos(GameObject bay)
    {
        if (this.gameObject == null) { return; }
        foreach (Transform t in bay.transform)
        {
            foreach (Transform ti in t.transform)
            {
                Destroy(ti.gameObject);
            }
        }
    }

    /// <summary>
    /// One new torpedo per slot, given an identity local transform on the slot, with ActiveObject,
    /// BaseShip, controller and all colliders disabled so it rides along inert until fired.
    /// </summary>
    private void SetupTorpedos(GameObject bay)
    {
        if (this.gameObject == null) { return; }

        foreach (Transform t in bay.transform)
        {
            GameObject torpedo = Instantiate(torpedoPrefab) as GameObject;
            torpedo.transform.parent = t;
            Utils.SetTransformToIdentity(torpedo);
            torpedo.GetComponent<ActiveObject>().enabled = false;
            torpedo.GetComponent<BaseShip>().enabled = false;
            torpedo.GetComponent<CapShipTorpedoController>().enabled = false;
            foreach (var c in torpedo.GetComponentsInChildren<Collider>())
            {
                c.enabled = false;
            }
        }
    }

    public override bool IsCapitalShip()
    {
        return true;
    }

    public override float Mass { get { return 1000000f; } }

    protected override void Awake()
    {

        base.Awake();

        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
        {
            maxArmor = 70.00f;
        }
        else
        {
            maxArmor = 70.00f;
        }

        // Both branches above pick 70, so the cruiser starts with 70 armor on every difficulty.
        this.armor = this.maxArmor;

        // Turn off movement
        turnAcceleration = 5;
        turnMaxSpeed = 10;
        speedAcceleration = 2;
        speedMax = .01f;

        // Disable banking
        bankMax = 0f;
        pitchMax = 0f;

        shieldRechargeRate = 0;
        if (objectName == "DEFAULT") { objectName = "THAGOMIZER"; }
        if (objectType == "DEFAULT")
        {
            objectType = "CRUISER";
        }
    }

    protected override void CreateShields()
    {

        // Four shields at 150 except index 0 at 75; the two branches are identical.
        shields = new Shields(4, transform);

        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
        {
            shields.SetAllShieldsAndMaxStrengths(150.00f);
            shields.SetShieldAndMaxStrength(0, 75.00f);
        }
        else
        {
            shields.SetAllShieldsAndMaxStrengths(150.00f);
            shields.SetShieldAndMaxStrength(0, 75.00f);
        }

    }

    public override float InnerBoundingRadius { get { return 45f; } }

    /// <summary>
    /// Marks the cruiser for deletion and spawns its explosion with the hull's position, scale and
    /// rotation before raising the destroyed notification.
    /// </summary>
    public override void ExplodeShip()
    {
        this.ActiveObj.markedForDeletion = true;

        GameObject explosion = Instantiate(Resources.Load("FX/CapShipExplosion/EnemyCruiserExplosion")) as GameObject;
        explosion.transform.position = this.transform.position;
        explosion.transform.localScale = this.transform.localScale;
        explosion.transform.rotation = this.transform.rotation;

        OnObjectDestroyed();
    }
}
