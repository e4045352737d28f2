/*
 * Puts the ship AI into a mode that ignores collisions, incoming fire and state changes and never
 * flees. Each frame it steers toward the target ship's center, and does nothing while no target is
 * set.
 */
using UnityEngine;

public class CapShipTorpedoController : BaseShipAIController {

    public BaseShip targetShip;

    protected override void Awake() {
        base.Awake();
        // The warning is logged before the hints are forced, so it fires only when some hint was
        // left unset. Update does not call the base Update, so none of the base per-frame AI runs.
        if (!hintDontAvoidCollisions || !hintDontEvadeFire || !hintDontChangeState) {
            PS.Utils.Logger.LogWarning("FreighterController: Incorrect AI hints! Overriding!");
        }
        hintDontAvoidCollisions = true;
        hintDontEvadeFire = true;
        hintNeverFlee = true;
        hintDontChangeState = true;
        agitationThreshold = 100000;

        aiState_ = AIState.navigateToWaypoint;
    }
    protected override void Update() {
        if (targetShip != null) {
            SteerForPosition(targetShip.CenterPosition);
        }
    }
}
