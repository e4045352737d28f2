/*
 * RayGunWeapon variant that builds its template from the RayBlastSimulator resource and restates
 * the parent's tint values unchanged; the fire rate stays at 0.27 s.
 */
using UnityEngine;

public class RayGunWeaponSimulator : RayGunWeapon
{
	protected override void Awake()
	{
		fireFrequency = 0.27f;
		shotsParent = GameObject.Find("ShotsParent");
		weaponPrefab = Instantiate(Resources.Load("Weapons/RayBlast/RayBlastSimulator")) as GameObject;
		shotPrefab = weaponPrefab.GetComponent<BaseShot>();
		weaponPrefab.SetActive(false);
		weaponPrefab.transform.parent = MainGame.Instance.ShotPrefabs;
	}
	
	public override Color32 TintFriendly
	{
		get { return new Color32(82, 222, 119, 255); }
	}
	
	public override Color32 TintHostile
	{
		get { return new Color32(82, 222, 119, 255); }
	}
}
