/*
 * Launches mines forward from this object at most once per 0.9 s and tracks up to three. When a
 * fourth is fired, the oldest tracked mine takes 10000 damage. Mines leave the list through their
 * onObjectDestroyed event, and any left when the launcher is destroyed are damaged the same way.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MineLauncher : MonoBehaviour
{
	public GameObject minePrefab;
	
	private float fireCounter;
	private float fireFrequency = 0.9f;
	private float velocity = 6.0f;
	private int maxNumMines = 3;
	
	private List<Mine> mines;

	void Awake()
	{
		mines = new List<Mine>();
	}
	
	void Update()
	{
		fireCounter = Mathf.Max(fireCounter - GlobalTime.smoothDeltaTime, 0);	
	}
	
	public bool Fire()
	{
		// Update clamps fireCounter to exactly 0, so only a fully recharged launcher fires.
		if (fireCounter != 0)
			return false;
						
		GameObject mineObj = Instantiate(minePrefab) as GameObject;
		mineObj.transform.position = transform.position;
		Mine mine = mineObj.GetComponent<Mine>();
		
		mine.Velocity = transform.forward * velocity;
		mine.onObjectDestroyed += new ObjectDestroyed(OnMineDestroyed);
		
		
		
		mines.Add(mine);
		if (mines.Count > maxNumMines)
		{
			mines[0].AddDamage(10000, Vector3.zero);
		}
		
		fireCounter = fireFrequency;
		return true;
	}
	
	void OnMineDestroyed(IDamageable obj)
	{
		if (gameObject == null)
			return;
		
		if (mines.Contains(obj as Mine))
		{
			mines.Remove(obj as Mine);
		}
	}
	
	void OnDestroy()
	{
		// Iterates over a copy because OnMineDestroyed removes entries from mines, and changing a
		// List during foreach throws.
		List<Mine> clone = new List<Mine>(mines);
		foreach(Mine mine in clone)
		{
			mine.AddDamage(10000, Vector3.zero);
		}
	}
}
