using UnityEngine;
using System.Collections.Generic;

public class TurretAIController : MonoBehaviour 
{
	protected Turret turret;
	protected BaseShip currentTargetShip;
	protected float accountForBarrelRoll = 0.9f;
	
	private void Start()
	{
		turret = GetComponent<Turret>();
		currentTargetShip = null;
	}
		
	private void Update()
	{
		
		// calculate best target
		BaseShip newBestTarget = GetBestTarget();
		currentTargetShip = newBestTarget;
		
		// turn towards target
		TurnToHitTarget();
		
		// can I hit things I'm not supposed to?
		List<BaseShip> shipsToHit = new List<BaseShip>();
		List<BaseShip> shipsToAvoid = new List<BaseShip>();
		// A friendly turret treats FriendlyShips as the list to hit and HostileShips as the list
		// to avoid, so the names couldHitFriends and couldHitEnemies follow those list roles.
		if ( turret.affinity == Affinity.FRIENDLY )
		{
			// Copies are taken so that removing our own ship below never alters the shared lists
			// held by MainGame.
			shipsToHit = new List<BaseShip>(MainGame.Instance.FriendlyShips);
			shipsToAvoid = new List<BaseShip>(MainGame.Instance.HostileShips);
		}
		else
		{
			shipsToHit = new List<BaseShip>(MainGame.Instance.HostileShips);
			shipsToAvoid = new List<BaseShip>(MainGame.Instance.FriendlyShips);
		}
		
		// for shipsToHit, we need to get rid of ourselves
		if ( turret.rootObject != null )
		{
			// The turret's own root ship is dropped so it is never counted as a ship in the line
			// of fire.
			shipsToHit.Remove(turret.rootObject as BaseShip);
		}
		
		// get probabilities
		AIProbability couldHitFriends = GetProbabilityOfHittingShip(shipsToHit);
		AIProbability couldHitEnemies = GetProbabilityOfHittingShip(shipsToAvoid);
		
		// if we can only hit things we're not supposed to, don't shoot, the friendlies won't mind
		if ( couldHitFriends >= AIProbability.HIGH && couldHitEnemies < AIProbability.HIGH )
		{
			return;
		}
		
		// shoot
		if ( couldHitEnemies >= AIProbability.MEDIUM )
		{
			turret.Fire();
		}		
	}
	
	/// <summary>
	/// Scores each enemy by range and returns the highest; returns null only when there are no
	/// enemies.
	/// </summary>
	public BaseShip GetBestTarget()
	{
		// who are the enemy ships
		List<BaseShip> potentialTargets = AIUtils.GetEnemyShips(turret);
		if ( potentialTargets.Count == 0 )
		{
			return null;
		}
		
		// calc a magic number (easier to backwards calculate for variance if not normalized)
		float minIdealRange = 5f;
		float maxIdealRange = 180f;
		float weaponAngle = 10f;
		// The larger of the two angle limits gives the turret's turn reach; zero on both limits is
		// taken as a full 360 degrees.
		float turretTurn =  Mathf.Max( Mathf.Abs(turret.angleLimitMin), Mathf.Abs(turret.angleLimitMax) );
		if ( turretTurn == 0f )
		{
			turretTurn = 360f;
		}
		
		Vector3 presentDay = turret.CachedTransform.position;
		Vector3 presentDayForward = turret.CachedTransform.forward;
			
		List<float> bestTargetMagicNumbers = new List<float>();
		float maxMagicNumber = 0f;
		// Stays 0 when every score is 0 (all out of range), so the first enemy in the list is
		// returned.
		int bestTargetIndex = 0;
		for ( int i = 0; i < potentialTargets.Count; i++ )
		{
			// get properties of target
			BaseShip target = potentialTargets[i];
			Vector3 targetCenter = target.CenterPosition;
			
			// range
			Vector3 differenceInVectors = (targetCenter - presentDay);
			float dist = differenceInVectors.magnitude;
			// Maps distance onto 1 at 5 units down to 0 at 180 units; for example, about 92.5
			// units scores 0.5.
			float sweetRange = MathUtils.RangeToRange(dist, minIdealRange, maxIdealRange, 1f, 0f, true);
			
			// is this our best target from last frame?
			if ( target == currentTargetShip )
			{
				// Doubling the score for last frame's target stops the turret flicking between
				// targets at similar range.
				sweetRange *= 2;
			}
			
			// store the magic number
			bestTargetMagicNumbers.Add(sweetRange);
			
			// cache the best one
			if ( sweetRange > maxMagicNumber )
			{
				maxMagicNumber = sweetRange;
				bestTargetIndex = i;
			}			
		}
		
		return potentialTargets[ bestTargetIndex ];
	}
	
	protected AIProbability GetProbabilityOfHittingShip( List<BaseShip> ships )
	{
		// Only the first weapon mount is used, so a turret needs at least one mount.
		return AIUtils.GetProbabilityOfHittingShip(turret.WeaponMounts[0].weapon, turret.cannon, ships, accountForBarrelRoll);
	}
	
	protected void TurnToHitTarget()
	{
		// if we don't have a target, don't turn
		if ( currentTargetShip == null )
		{
			return;
		}
		
		// figure out point to shoot at
		BaseWeapon weapon = turret.WeaponMounts[0].weapon;
		Vector3 pointToHitTarget = AIUtils.GetPointToHitTarget(turret, weapon, currentTargetShip, accountForBarrelRoll);
		
		// get angle
		float angleToTurn = AIUtils.GetAngle(turret.cannon, pointToHitTarget);
		
		// set turret
		turret.TurnVelocityTarget = 40f * angleToTurn;
	}
}
