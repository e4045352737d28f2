/*
 * Lets the player scan an object by staying within inspectionDistanceThreshold of it for
 * inspectionDuration seconds, with progress shown on the shared in-game progress bar. Each Update
 * in range advances a counter and writes it to the bar. Leaving range resets the counter and, if
 * the bar still showed this object's progress, plays a failure sound and frees the bar. When the
 * counter reaches the duration the object stays inspected for good, the bar is freed,
 * onObjectInspected is raised with its ActiveObject and a success sound plays.
 */
using UnityEngine;

/**
 * Represents an object that can be inspected by the player.
 * Scanning shows details of this object and allows further interaction.
 **/
public class Inspectable : MonoBehaviour {
    public delegate void ObjectInspected(ActiveObject obj);
    public event ObjectInspected onObjectInspected;

    private bool inspected = false;
    private Transform playerT;
    /// <summary>
    /// Distance is measured from a ship's CenterPosition when a BaseShip is attached, otherwise
    /// from this transform.
    /// </summary>
    private Transform cachedT;
    private BaseShip shipComponent;

    public bool Inspected
    {
        get
        {
            return inspected;
        }
    }

    /* In units (meters). */
    public float inspectionDistanceThreshold = 30.0f;

    public string inspectionText = "Scanning...";
    public string targetScreenInspection = "SCANNING: ";
    public string targetScreenInspected = "[ffffff]INSPECTED[-]";
    public string targetScreenNotInspected = "Not inspected";
    public float inspectionDuration = 0.9f;
    private float inspectionCounter = 0.0f;
    public float InspectionProgress
    {
        get
        {
            // Fraction of the scan done; once inspected the counter is no longer touched, so this
            // stays at 1 or slightly above.
            return inspectionCounter / inspectionDuration;
        }
    }

    void Start()
    {
        playerT = MainGame.Instance.Player.transform;
        cachedT = transform;
        shipComponent = GetComponent<BaseShip>();
        /* Just a sanity check. */
        if (GetComponent<ActiveObject>() == null)
        {
            PS.Utils.Logger.LogError("Inspectable needs to be attached to an ActiveObject. Object: " + gameObject.name);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (inspected)
        {
            /* Once inspected we don't need to check for anything inspection
             * related anymore.
             */
            return;
        }
        bool wasScanning = (inspectionCounter != 0.0f);
        bool nowScanning = false;
        if (playerT != null && Vector3.Distance(playerT.position, GetPosition()) <
            inspectionDistanceThreshold)
        {
            nowScanning = true;
        }
        InGameProgressBar ibar = MainGame.Instance.inGameGUI.ProgressBar;
        if (nowScanning)
        {
            // The bar is claimed only when nothing else holds it; either way the counter advances
            // and ibar.Value is written every frame in range.
            if (!wasScanning || !MainGame.Instance.inGameGUI.ProgressBarActive)
            {
                /* Start inspecting this object. */
                if (!MainGame.Instance.inGameGUI.ProgressBarActive)
                {
                    /* Only modify the gui progress bar if nothing else is accessing
                     * it.
                     */
                    MainGame.Instance.inGameGUI.ProgressBarActive = true;
                    ibar.LabelText = inspectionText;
                    ibar.colorTexture = null;
                    ibar.CurrentBlinkMode = InGameProgressBar.BlinkMode.NoBlink;
                    ibar.Value = 0.0f;
                }
            }
            inspectionCounter += GlobalTime.smoothDeltaTime;
            ibar.Value = inspectionCounter / inspectionDuration;
            if (inspectionCounter >= inspectionDuration)
            {
                inspected = true;
                MainGame.Instance.inGameGUI.ProgressBarActive = false;
                ibar.Value = 0.0f;
                PS.Utils.Logger.Log("Object inspected: " + gameObject.name);
                if (onObjectInspected != null)
                {
                    onObjectInspected(GetComponent<ActiveObject>());
                }
                SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_Thing_Done_Right);
            }
        }
        else
        {
            if (wasScanning)
            {
                // Failure feedback fires only if the bar still shows this object's progress, which
                // tells whether this object was the one driving it.
                if (Mathf.Abs(ibar.Value - (inspectionCounter / inspectionDuration)) < 0.01f)
                {
                    SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_Thing_Done_Wrong);
                    ibar.Value = 0.0f;
                    MainGame.Instance.inGameGUI.ProgressBarActive = false;
                }
                
            }
            // Progress is lost on leaving range; the next approach starts again from zero.
            inspectionCounter = 0f;
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(GetPosition(), inspectionDistanceThreshold);
    }

    private Vector3 GetPosition()
    {
        if (shipComponent != null)
        {
            return shipComponent.CenterPosition;
        }
        else if (cachedT != null)
        {
            return cachedT.position;
        }
        return transform.position;
    }
}
