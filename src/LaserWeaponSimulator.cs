/*
 * LaserWeapon variant that keeps its tints and its 0.25 s fire rate but builds the template from
 * the LaserShotSimulator resource.
 */
using UnityEngine;

public class LaserWeaponSimulator : LaserWeapon
{
	protected override void Awake()
	{
		fireFrequency = 0.25f;
		shotsParent = GameObject.Find("ShotsParent");
		weaponPrefab = Instantiate(Resources.Load("Weapons/Laser/LaserShotSimulator")) as GameObject;
		shotPrefab = weaponPrefab.GetComponent<BaseShot>();
		weaponPrefab.SetActive(false);
		weaponPrefab.transform.parent = MainGame.Instance.ShotPrefabs;
	}
}
