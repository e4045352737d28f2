/*
 * Configures a fighter AI with tighter turn-balance limits, a random initial afterburner delay and
 * a per-use afterburner block that is shorter above Normal difficulty. It also lists the evasive
 * maneuvers available to it.
 */
using System;
using System.Collections.Generic;
using PS.Utils;
using UnityEngine;

[RequireComponent(typeof(BaseShip))]
public class EnemyMediumAIController : FighterController {

    /// <summary>
    /// A new list is built on every read, so callers may change it freely. Subclasses can override
    /// it to offer other maneuvers.
    /// </summary>
    protected virtual List<Type> EvasiveManeuvers {
        get {
            List<Type> maneuvers = new List<Type>();
            maneuvers.Add(typeof(EMUTurn));
            maneuvers.Add(typeof(EMRightAngleTurns));
            maneuvers.Add(typeof(EMRoll));
            return maneuvers;
        }
    }
    protected override void InitializeParameters() {
        base.InitializeParameters();

        // afterburner
        afterburnerBlockCounter = UnityEngine.Random.Range(0.0f, 0.5f);

        turnBalanceLimit = 7.0f;
        turnBalanceRecoveryThreshold = 3.0f;
    }

    protected override void BlockAfterBurnerAfterUse() {
        // The block is 0.8 to 1.5 after each use, or 0.48 to 0.9 above Normal difficulty.
        afterburnerBlockCounter = UnityEngine.Random.Range(0.8f, 1.5f);
        if (GameStateManager.Instance.CurrentState.difficulty > GameDifficulty.Normal) {
            afterburnerBlockCounter *= 0.6f;
        }
    }
}
