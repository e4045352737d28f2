/*
 * ProtonWeapon variant that keeps its tint and its 0.4 s fire rate but builds the template from
 * the VioletShotSimulator resource.
 */
using UnityEngine;

public class ProtonWeaponSimulator : ProtonWeapon
{
	protected override void Awake()
	{
		fireFrequency = 0.4f;
		shotsParent = GameObject.Find("ShotsParent");
		weaponPrefab = Instantiate(Resources.Load("Weapons/VioletShot/VioletShotSimulator")) as GameObject;
		shotPrefab = weaponPrefab.GetComponent<BaseShot>();
		weaponPrefab.SetActive(false);
		weaponPrefab.transform.parent = MainGame.Instance.ShotPrefabs;
	}
}
