/*
 * Fires a BaseWeapon from this transform and tracks its recharge. Fire spawns a shot, copies
 * position, rotation and owner onto it, starts the recharge and plays the muzzle flash. FirePaired
 * also holds the paired mount back by half its fire period, so the two mounts alternate.
 */
using UnityEngine;

public class WeaponMount : MonoBehaviour
{
	public WeaponMount	 	pairedMount;
	
	public BaseWeapon		weapon;
	public	Combatant		owner;
	
	public MuzzleFlash 		muzzleFlash;
	
	private float			rechargeCounter;
	
	void Awake()
	{
		// Falls back to a plain BaseWeapon so that weapon is never null.
		weapon = GetComponent<BaseWeapon>();
		if (weapon == null)
		{
			weapon = gameObject.AddComponent<BaseWeapon>();
		}
	}
	
	public void SetTint(Color32 color)
	{
		muzzleFlash.Material.color = color;
		
		// Includes inactive children, because subclass templates are kept inactive.
		MeshRenderer[] weaponsRenderer = weapon.WeaponPrefab.GetComponentsInChildren<MeshRenderer>(true);
		foreach (MeshRenderer mr in weaponsRenderer)
		{
			mr.material.color = color;
		}
	}
	
	public bool CanFire()
	{
		// The exact comparison works because Update clamps the counter to 0.
		return (rechargeCounter == 0.0f);
	}
	
	public bool Fire()
	{
		if (!CanFire())
			return false;
		
		GameObject thirdLaser = weapon.InstantiateShot();
		thirdLaser.transform.position = transform.position;
		thirdLaser.transform.rotation = transform.rotation;
		thirdLaser.GetComponent<BaseShot>().owner = owner;
		
		rechargeCounter = weapon.FireFrequency;
		
		if (muzzleFlash != null)
		{
			muzzleFlash.Fire();
		}
		return true;
	}
	
	public bool FirePaired()
	{
		if (!CanFire())
			return false;
		
		Fire();
		if (pairedMount != null)
		{
			// For a laser (0.25 s), the partner waits at least 0.125 s; a longer remaining
			// recharge is kept.
			if (pairedMount.rechargeCounter < pairedMount.weapon.FireFrequency / 2)
			{
				pairedMount.rechargeCounter = pairedMount.weapon.FireFrequency / 2;
			}
		}
		
		return true;
	}
		
	void Update()
	{
		if (rechargeCounter != 0)
		{
			rechargeCounter -= GlobalTime.smoothDeltaTime;
			if (rechargeCounter < 0)
				rechargeCounter = 0;		
		}
	}
}
