/*
 * Laser weapon firing every 0.25 s with separate friendly and hostile tints. Instead of the base
 * setup, Awake uses an inactive copy of the LaserShot resource, parented under
 * MainGame.Instance.ShotPrefabs, as its template.
 */
using UnityEngine;

public class LaserWeapon : BaseWeapon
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
		weaponPrefab = Instantiate(Resources.Load("Weapons/Laser/LaserShot")) as GameObject;
		shotPrefab = weaponPrefab.GetComponent<BaseShot>();
		weaponPrefab.SetActive(false);
		weaponPrefab.transform.parent = MainGame.Instance.ShotPrefabs;
	}
}
