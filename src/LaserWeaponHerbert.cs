/*
 * Weapon firing every 0.25 s with separate friendly and hostile tints. It builds an inactive
 * template from the LaserShotHerbert resource under MainGame.Instance.ShotPrefabs instead of
 * running the base setup.
 */
using UnityEngine;

public class LaserWeaponHerbert : BaseWeapon
{
	public override Color32 TintFriendly
	{
		get { return new Color32(125, 247, 255, 255); }
	}
	
	public override Color32 TintHostile
	{
		get { return new Color32(255, 175, 126, 255); }
	}
	
	protected override void Awake()
	{
		fireFrequency = 0.25f;
		shotsParent = GameObject.Find("ShotsParent");
		weaponPrefab = Instantiate(Resources.Load("Weapons/Laser/LaserShotHerbert")) as GameObject;
		shotPrefab = weaponPrefab.GetComponent<BaseShot>();
		weaponPrefab.SetActive(false);
		weaponPrefab.transform.parent = MainGame.Instance.ShotPrefabs;
	}
}
