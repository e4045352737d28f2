/*
 * Weapon firing every 0.4 s with one tint for both sides. Instead of the base setup, Awake builds
 * an inactive template from the VioletShot resource under MainGame.Instance.ShotPrefabs.
 */
using UnityEngine;

public class ProtonWeapon : BaseWeapon
{	
	protected override void Awake()
	{
		fireFrequency = 0.4f;
		shotsParent = GameObject.Find("ShotsParent");
		weaponPrefab = Instantiate(Resources.Load("Weapons/VioletShot/VioletShot")) as GameObject;
		shotPrefab = weaponPrefab.GetComponent<BaseShot>();
		weaponPrefab.SetActive(false);
		weaponPrefab.transform.parent = MainGame.Instance.ShotPrefabs;
	}
	
	public override Color32 TintFriendly
	{
		get { return new Color32(255, 213, 150, 255); }
	}
	
	public override Color32 TintHostile
	{
		get { return new Color32(255, 213, 150, 255); }
	}
}
