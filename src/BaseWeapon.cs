/*
 * Holds a shot template for a weapon and spawns shots from an object pool. Awake loads the
 * template and Start creates the pool for its BaseShot. InstantiateShot spawns from the template's
 * ActiveObject.mainBehaviour, parents the shot under ShotsParent, resets its transform and
 * activates it; the caller then places and aims it.
 */
using UnityEngine;

public class BaseWeapon : MonoBehaviour
{
	// The prefab for the weapon shot(s)
	protected GameObject shotsParent;
	protected GameObject weaponPrefab;
	protected BaseShot shotPrefab;
	
	// How long in seconds before weapon recharges (lower is better)
	protected float fireFrequency = 0.3f;
	
	public virtual Color32 TintFriendly
	{
		get { return new Color32(255, 255, 255, 255); }
	}
	
	public virtual Color32 TintHostile
	{
		get { return new Color32(255, 255, 255, 255); }
	}
	
	public GameObject WeaponPrefab
	{
		get { return weaponPrefab; }
	}
	
	public BaseShot ShotPrefab
	{
		get { return shotPrefab; }
	}
	
	public float FireFrequency 
	{ 
		get { return fireFrequency; }
	}
	
	protected virtual void Awake()
	{
		shotsParent = GameObject.Find("ShotsParent");
		// Uses the loaded resource directly, whereas the subclasses instantiate an inactive copy.
		weaponPrefab = Resources.Load("Weapons/Laser/LaserShot") as GameObject;
		shotPrefab = weaponPrefab.GetComponent<BaseShot>();
	}
	
	void Start()
	{
		ObjectPool.CreatePool<BaseShot>(shotPrefab);
	}
	
	public GameObject InstantiateShot()
	{
		GameObject shot = ObjectPool.Spawn(weaponPrefab.GetComponent<ActiveObject>().mainBehaviour).gameObject;	
		
		shot.transform.parent = shotsParent.transform;
		Utils.SetTransformToIdentity(shot.transform);
		
		shot.SetActive(true);
		return shot;
	}
}
