/*
 * Runs the cockpit targeting screen. Each frame while unlocked, it scores every targetable
 * combatant in a 30-degree cone ahead of the player and switches only after the same candidate has
 * stayed best for TIME_TO_SWITCH seconds. SetTarget swaps the 3D model shown under ModelParent,
 * moves the hit-flash subscription to the new ship, sets labels and chooses the player's rocket
 * target. The lock button freezes the selection. Update also fades the hit flash, turns the model
 * to face the player, shows inspection progress, and clears the target when it deactivates or the
 * GUI is off.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetingScreen : MonoBehaviour
{
    /// <summary>
    /// The time in seconds that a new best candidate must stay best before it replaces the current
    /// target.
    /// </summary>
    private const float TIME_TO_SWITCH = 0.3f;

    private bool targetLocked;

    /// <summary>
    /// This is the candidate that is counting down toward becoming the target, and switchCounter
    /// holds its remaining time.
    /// </summary>
    private Combatant nextTarget;
    private float switchCounter;

    private Combatant target;

    private Transform modelParent;
    private Transform modelTransform;

    private TargetingScreenModel model;

    private GameObject bnLockGO;
    private GameObject bnLockContainer;
    private UIImageButton bnLock;
    private UISprite bnLockSprite;

    private UISprite lockBorder;

    private UISprite hitFlash;
    private float hitFlashCounter;
    private float hitFlashDuration = 0.2f;

    private UILabel lblMain;
    private UILabel lblType;
    private UILabel lblDetails;

    private Vector3 lblNoTargetPos;
    private Vector3 lblMainPosNoDetails;
    private Vector3 lblTypePosNoDetails;

    private Vector3 lblMainPos;
    private Vector3 lblTypePos;
    private Vector3 lblDetailsPos;

    private float inspectionBlinkCounter;

    private Inspectable targetInspectable;

    /// <summary>
    /// The setter forces false while there is no target, so a lock can never exist without one.
    /// </summary>
    public bool TargetLocked
    {
        get
        {
            return targetLocked;
        }
        set
        {
            if (target == null)
            {
                targetLocked = false;
                return;
            }

            targetLocked = value;
        }
    }

    public Combatant Target
    {
        get { return target; }
    }

    public GameObject BnLockGO
    {
        get { return bnLockGO; }
    }

    void Awake()
    {
        modelParent = transform.Find("ModelParent");

        bnLockContainer = transform.Find("BnLockContainer").gameObject;
        bnLockGO = transform.Find("BnLockContainer/BnLock").gameObject;

        lockBorder = transform.Find("TargetScreenBorder").GetComponent<UISprite>();

        hitFlash = transform.Find("TargetScreenHitFlash").GetComponent<UISprite>();
        hitFlash.alpha = 0.0f;

        lblMain = transform.Find("Labels/LblMain").GetComponent<UILabel>();
        lblType = transform.Find("Labels/LblType").GetComponent<UILabel>();
        lblDetails = transform.Find("Labels/LblDetails").GetComponent<UILabel>();

        lblNoTargetPos = new Vector3(0, 20f, -5);

        lblMainPos = new Vector3(0, 2f, -5);
        lblTypePos = new Vector3(0, -22f, -5);
        
        lblMainPosNoDetails = new Vector3(0, -13f, -5);
        lblTypePosNoDetails = new Vector3(0, -38f, -5);

        lblDetailsPos = new Vector3(0, -44f, -5);

        lockBorder.gameObject.SetActive(false);

        bnLock = bnLockGO.GetComponent<UIImageButton>();
        bnLockSprite = bnLock.GetComponentInChildren<UISprite>();

        UIEventListener.Get(bnLockGO).onPress = OnLockButtonPress;

        SetTarget(null);

        HideLockButton();
    }

    void Start()
    {
        SetLabelsToNoTarget();
    }

    public void OnLockButtonPress(GameObject go, bool state)
    {
        // Reacts only on press-down (state true), so a single tap toggles the lock once.
        if (!state) return;
        if (target == null) return;

        TargetLocked = !targetLocked;

        if (TargetLocked)
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_GUI_Lock_Target, false);
        }
        else
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_GUI_Unlock_Target, false);
        }

        UpdateLockButton();

        // Pops the whole screen to 110% and tweens it back to normal size over 0.2 s as feedback.
        transform.localScale = MathUtils.ScaleVector3(1.1f);
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad));
    }

    private void ShowLockButton()
    {
        bnLockGO.SetActive(true);

        // Restarts from 5% scale so the button grows in, even if a hide tween was partway through.
        bnLockContainer.transform.localScale = MathUtils.ScaleVector3(0.05f);
        iTween.ScaleTo(bnLockContainer, iTween.Hash("scale", MathUtils.ScaleVector3(1.0f), "time", 0.15f, "easetype", iTween.EaseType.easeOutQuad));

        UpdateLockButton();
    }

    private void HideLockButton()
    {
        iTween.ScaleTo(bnLockContainer, iTween.Hash("scale", MathUtils.ScaleVector3(0.05f), "time", 0.15f, "easetype", iTween.EaseType.easeInQuad));
        // The callback fires just before the 0.15 s shrink ends. It deactivates the button only if
        // there is still no target, so a target picked during the shrink keeps the button visible.
        Invoke("HideLockButtonCB", 0.145f);

        UpdateLockButton();
    }

    private void HideLockButtonCB()
    {
        if (target == null)
        {
            bnLockGO.SetActive(false);
        }
    }

    private void UpdateLockButton()
    {
        if (targetLocked)
        {
            lockBorder.gameObject.SetActive(true);

            bnLock.normalSprite = "BnLockTarget_on";
            bnLock.hoverSprite = "BnLockTarget_on";
            bnLock.pressedSprite = "BnLockTarget_on";
            bnLockSprite.spriteName = "BnLockTarget_on";
        }
        else
        {
            lockBorder.gameObject.SetActive(false);

            bnLock.normalSprite = "BnLockTarget_off";
            bnLock.hoverSprite = "BnLockTarget_off";
            bnLock.pressedSprite = "BnLockTarget_off";
            bnLockSprite.spriteName = "BnLockTarget_off";
        }
    }

    /// <summary>
    /// Rotates the displayed model to show the target's facing relative to the player. The player's
    /// position is taken in the target's local space, flattened to the XZ plane, and its signed
    /// angle from forward is offset by 180 degrees.
    /// </summary>
    private void UpdateModel()
    {
        if (modelTransform == null) return;
        if (target == null) return;

        Transform tgtTransform;
        // A turret platform is judged by its cannon's transform rather than its base, so the model
        // follows the cannon.
        if (target is EnemyTurretPlatform)
        {
            tgtTransform = (target as EnemyTurretPlatform).cannon.transform;
        }
        else
        {
            tgtTransform = target.CachedTransform;
        }

        Vector3 localPos = tgtTransform.InverseTransformPoint(MainGame.Instance.Player.CachedTransform.position);
        Vector2 pos2D = new Vector2(localPos.x, localPos.z);
        float angle = MathUtils.SignedAngle(Vector2.up, pos2D) + 180f;

        modelTransform.localEulerAngles = new Vector3(0, angle, 0);

        string details = string.Empty;

        if (details == string.Empty)
        {
            lblMain.transform.localPosition = lblMainPosNoDetails;
            lblType.transform.localPosition = lblTypePosNoDetails;
        }
        else
        {
            lblMain.transform.localPosition = lblMainPos;
            lblType.transform.localPosition = lblTypePos;
        }

        lblDetails.text = details;
    }

    /// <summary>
    /// Only hits from the player's own shots restart the flash.
    /// </summary>
    private void OnTargetHit(BaseShip ship, BaseShot projectile)
    {
        if (projectile.owner == MainGame.Instance.Player)
        {
            hitFlashCounter = hitFlashDuration;
        }
    }

    void Update()
    {
        hitFlashCounter -= GlobalTime.smoothDeltaTime;
        hitFlashCounter = Mathf.Max(hitFlashCounter, 0.0f);

        // Example: 0.1 s left of 0.2 gives alpha 0.5, fading linearly to zero.
        hitFlash.alpha = hitFlashCounter / hitFlashDuration;

        // While the in-game GUI is deactivated, the target is cleared every frame and nothing else
        // runs.
        if (MainGame.Instance.InGameGUI.GuiState == InGameGUI.GUIState.Deactivated)
        {
            SetTarget(null);
            return;
        }

        if (MainGame.Instance.Player == null) return;

        if (modelTransform != null)
        {
            // A destroyed or deactivated target is dropped here directly rather than through
            // SetTarget. The model, the lock state, the lock button and the labels are reset in
            // place.
            if (target == null || !target.gameObject.active)
            {
                foreach (Transform child in modelParent)
                {
                    Destroy(child.gameObject);
                }

                model = null;
                modelTransform = null;

                targetLocked = false;
                target = null;

                HideLockButton();

                SetLabelsToNoTarget();
            }
            else
            {
                UpdateModel();
            }
        }

        UpdateShields();

        if(targetInspectable != null)
        {
            if(targetInspectable.Inspected)
            {
                lblType.text = targetInspectable.targetScreenInspected;
            }
            else if(targetInspectable.InspectionProgress > 0)
            {
                // This counter drives a blink with a 0.4 s period: the text is wrapped in NGUI
                // white colour tags for the first 0.2 s of each period. Example: progress 0.473
                // shows the inspection text followed by "47%".
                inspectionBlinkCounter += GlobalTime.smoothDeltaTime;

                string txt = targetInspectable.targetScreenInspection + Mathf.Round(targetInspectable.InspectionProgress * 100) + "%";

                if ((inspectionBlinkCounter % 0.4f) < 0.2f)
                {
                    txt = "[ffffff]" + txt + "[-]";
                }

                lblType.text = txt;
            }
            else
            {
                lblType.text = targetInspectable.targetScreenNotInspected;
            }
        }

        // While locked, scanning is skipped and the countdown is zeroed.
        if (targetLocked)
        {
            switchCounter = 0;
            return;
        }

        //--------------------------------------------------------
        // Find the combatant that should be our next target
        //--------------------------------------------------------

        List<ActiveObject> activeObjects = MainGame.Instance.ActiveObjects;

        Combatant newTarget = null;
        // Candidates whose score is at or above this starting value are never chosen.
        float bestScore = 900000000000f;

        Transform playerTransform = MainGame.Instance.Player.transform;

        foreach (ActiveObject ao in activeObjects)
        {
            if (ao == null) continue;
            // Plain turrets are skipped, but turret platforms stay eligible.
            if (ao.mainBehaviour is Turret && !(ao.mainBehaviour is EnemyTurretPlatform)) continue;

            if (ao.mainBehaviour is Combatant)
            {
                Combatant combatant = (ao.mainBehaviour as Combatant);
                if (!combatant.Targetable) continue;

                Vector3 localPositionOfCombatant = playerTransform.InverseTransformPoint(combatant.CenterPosition);

                //find the object's spherical bounding point closest to straight ahead
                Vector3 projectedPoint = new Vector3(0, 0, localPositionOfCombatant.z);
                // The projected point is the nearest point on the player's forward axis, and this
                // ray is the combatant's sideways offset from it.
                Vector3 projectedRay = localPositionOfCombatant - projectedPoint;

                float projectedDistance = projectedRay.magnitude;
                // Shrinks the sideways offset by the combatant's inner bounding radius, floored at
                // zero. A large ship counts as dead ahead once its body crosses the aim line.
                projectedDistance = Mathf.Min(projectedDistance, projectedDistance - combatant.InnerBoundingRadius);
                projectedDistance = Mathf.Max(projectedDistance, 0);

                projectedRay.Normalize();
                localPositionOfCombatant = projectedPoint + (projectedRay * projectedDistance);
                //now it's just 90 degrees away from projectedPoint

                float angle = Vector3.Angle(localPositionOfCombatant, Vector3.forward);
                // Anything 30 degrees or more off the nose is ignored.
                if (angle >= 30f) continue;

                // The angle is floored at 1 degree, so targets right on the aim line still differ
                // by distance rather than all scoring zero.
                angle = Mathf.Max(angle, 1.0f);
                
                float distance = localPositionOfCombatant.sqrMagnitude;

                // The carrier's squared distance is multiplied by 50, so it wins only when nothing
                // else competes.
                if (combatant == MainGame.Instance.Carrier)
                {
                    distance *= 50f;
                }

                //closer is better
                //less center is better
                float score = Mathf.Pow(angle, 5) * 0.000001f * Mathf.Pow(distance, 2);

                // The score is angle⁵ × 10⁻⁶ × (squared distance)²; lower is better. Example: 2°
                // at 100 units gives 32 × 10⁻⁶ × 10⁸ = 3200, which a hostile halves to 1600. That
                // equals 1° at 200 units: 1 × 10⁻⁶ × 1.6 × 10⁹.
                if (combatant.affinity == Affinity.HOSTILE)
                {
                    score *= 0.5f;
                }

                if (score < bestScore)
                {
                    bestScore = score;
                    newTarget = combatant;
                }
            }
        }

        if (newTarget != target)
        {
            // A different best candidate restarts the 0.3 s countdown, so flickering between
            // candidates never switches the target. The best can also be null, which clears the
            // target once the countdown expires.
            if (nextTarget != newTarget)
            {
                switchCounter = TIME_TO_SWITCH;
                nextTarget = newTarget;
            }
            else
            {
                switchCounter -= GlobalTime.smoothDeltaTime;
                if (switchCounter <= 0)
                {
                    SetTarget(newTarget);
                }
            }
        }
    }

    private void UpdateShields()
    {
        if (model == null) return;
        if (target == null) return;

        model.UpdateShieldDisplay(target);
    }

    private void SetLabelsToNoTarget()
    {
        lblMain.transform.localPosition = lblNoTargetPos;
        lblMain.color = (Color)Constants.NO_TARGET_COLOR;
        lblMain.text = "NO TARGET";
        lblDetails.gameObject.SetActive(false);
        lblType.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Makes the combatant the current target, or clears the target when given null. It is also
    /// called from Awake and every frame while the GUI is deactivated.
    /// </summary>
    public void SetTarget(Combatant combatant)
    {
        if (MainGame.Instance.Player != null)
        {

            if (combatant != null && combatant.affinity == Affinity.HOSTILE)
            {
                bool playerHasMissiles = MainGame.Instance.Player.RocketPrefabType is Torpedo;
                bool targetIsLargeShip = combatant is CapitalShip;

                // Torpedo loadouts lock onto capital ships, and other rockets lock onto anything
                // else. A mismatched pairing, or a target that is not hostile, leaves the player
                // with no rocket target.
                if ((playerHasMissiles && targetIsLargeShip) || (!playerHasMissiles && !targetIsLargeShip))
                {
                    MainGame.Instance.Player.RocketTarget = combatant;
                }
                else
                {
                    MainGame.Instance.Player.RocketTarget = null;
                }
            }
            else
            {
                MainGame.Instance.Player.RocketTarget = null;
            }
                

        }

        foreach (Transform child in modelParent)
        {
            Destroy(child.gameObject);
        }

        // Reselecting the same target ends here, after the rocket target has been reassessed.
        if (target == combatant)
        {
            return;
        }

        // The lock button appears when going from no target to one and hides when going from one
        // to none. A switch between two targets leaves it alone.
        if (target == null)
        {
            ShowLockButton();
        }
        else if (combatant == null)
        {
            HideLockButton();
        }

        // The hit handler moves from the old ship to the new one, so only the current target
        // triggers the flash.
        if (target != null && target is BaseShip)
        {
            (target as BaseShip).onHitByProjectile -= OnTargetHit;
        }

        target = combatant;
        nextTarget = combatant;

        if (target != null && target is BaseShip)
        {
            (target as BaseShip).onHitByProjectile += OnTargetHit;
        }

        if(combatant != null)
        {
            targetInspectable = combatant.GetComponent<Inspectable>();
        }

        if (target == null)
        {
            targetLocked = false;
            UpdateLockButton();
            SetLabelsToNoTarget();
        }
        else
        {
            // A fresh model is built from the target's prefab under ModelParent, reset to identity
            // and scaled up by 100.
            GameObject o = Instantiate(target.targetModelPrefab) as GameObject;
            o.transform.parent = modelParent;
            Utils.SetTransformToIdentity(o.transform);

            const float scale = 100;
            o.transform.localScale = new Vector3(scale, scale, scale);

            modelTransform = o.transform;

            model = o.GetComponent<TargetingScreenModel>();
            // Without a TargetingScreenModel, the shield display stays blank; UpdateShields
            // returns early while model is null.
            if (model == null)
            {
                PS.Utils.Logger.LogWarning("No TargetingScreenModel!", null);
            }

            UpdateShields();


            Color32 targetColor = target.GetGUIColor();
            lockBorder.color = targetColor;

            lblMain.transform.localPosition = lblMainPos;

            lblDetails.gameObject.SetActive(true);
            lblType.gameObject.SetActive(true);

            lblMain.color = targetColor;
            lblType.color = targetColor;
            lblDetails.color = targetColor;

            lblDetails.text = string.Empty;

            lblMain.text = target.objectName;
            lblType.text = target.objectType;

            float fontSize = 27;
            float fontSize2 = 22;
            float maxWidth = 160;

            // The printed width is scaled by the font size, and the label shrinks only if it
            // exceeds 160. Example: a printed width of 8 gives 216, so the factor is 160/216 ≈
            // 0.74 and the font size becomes about 20. The type label is fitted the same way at
            // size 22.
            float width = lblMain.font.CalculatePrintedSize(lblMain.text, false, UIFont.SymbolStyle.None).x * fontSize;
            width = Mathf.Min(maxWidth / width, 1);
            
            fontSize *= width;
            lblMain.transform.localScale = new Vector3(fontSize, fontSize, 1);

            float width2 = lblType.font.CalculatePrintedSize(lblType.text, false, UIFont.SymbolStyle.None).x * fontSize2;
            width2 = Mathf.Min(maxWidth / width2, 1);

            fontSize2 *= width2;
            lblType.transform.localScale = new Vector3(fontSize2, fontSize2, 1);
        }

        UpdateModel();
    }
}
