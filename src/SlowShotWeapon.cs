/*
 * Weapon firing every 0.5 s with one tint for both sides. Instead of the base setup, Awake builds
 * an inactive template from the MassDriverShot resource under MainGame.Instance.ShotPrefabs.
 */
using UnityEngine;

public class SlowShotWeapon : BaseWeapon
{
	protected override void Awake()
	{
		fireFrequency = 0.5f;
		shotsParent = GameObject.Find("ShotsParent");
		weaponPrefab = Instantiate(Resources.Load("Weapons/MassDriver/MassDriverShot")) as GameObject;
		shotPrefab = weaponPrefab.GetComponent<BaseShot>();
		weaponPrefab.SetActive(false);
		weaponPrefab.transform.parent = MainGame.Instance.ShotPrefabs;
	}
	
	public override Color32 TintFriendly
	{
		get { return new Color32(124, 171, 105, 255); }
	}
	
	public override Color32 TintHostile
	{
		get { return new Color32(124, 171, 105, 255); }
	}
}
