/*
 * Crossfades a low and a high engine loop by the ship's speed fraction each frame, and mutes both
 * while sound effects are off.
 */
using UnityEngine;

public class EngineSound : MonoBehaviour
{
	public BaseShip ship;
	public AudioSource engineLow;
	public AudioSource engineHigh;
	
	private float engineLevel;
	
	public float volumeScale = 1.0f;
	
	private void Awake()
	{
		engineHigh.volume = 0.0f;
		engineLow.volume = 0.0f;
	}	
	
	private void Start()
	{
		// Out of the 0..1 range so the first update always sets the volumes.
		engineLevel = -1.0f;
		Update();
	}
	
	private void Update()
	{
		if(!SoundManager.Instance.SoundFXOn)
		{
			engineHigh.volume = 0;
			engineLow.volume = 0;
			engineLevel = -1.0f;
			
			return;
		}
		
		float targetLevel = Mathf.Clamp01( ship.Speed / ship.SpeedMax );
        if( targetLevel != engineLevel )
		{
            // The fifth power keeps the high loop faint until near top speed: at half speed high
            // is about 0.03 and low 0.975 of volumeScale.
            float strength = Mathf.Pow( targetLevel, 5.0f );
			engineHigh.volume = strength * volumeScale;
			engineLow.volume = ( ( 1.0f - strength ) * 0.8f + 0.2f ) * volumeScale;
   		}
		
		engineLevel = targetLevel;
	}
}
