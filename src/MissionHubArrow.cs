/*
 * Animates one hub arrow. Start hides it, and after appearDelay, Appear shows it 100 units out
 * along offsetDirection and tweens it back to its rest position in 0.2 s. Once it arrives, Update
 * pulses it along that direction while it is highlighted. Hover and selection switch its texture
 * between texturePath and texturePath + "Active".
 */
using UnityEngine;

public class MissionHubArrow : MonoBehaviour {
	
	public float appearDelay;
	public bool pulse;
	private bool arrived;
	/// <summary>
	/// Rest position, captured in Awake. Start may be called again, as the hub does, without moving
	/// this reference point.
	/// </summary>
	private	Vector3 position;
	public string texturePath;
	public Vector3 offsetDirection;
	private float pulseCounter;
	
	public void SetText( string text ){
		
		GetComponentInChildren<UILabel>().text = text;
		
	}
	
	void Awake(){
		position = transform.localPosition;
	}
	
	public void Start () {
		
		pulseCounter = 0f;
		arrived = false;
		gameObject.SetActive(false);
		Invoke("Appear", appearDelay);
		
		// Normalised so the 100-unit entry offset and the 20-unit pulse are true distances.
		offsetDirection.Normalize();
	}
	
	void Appear(){
		
		
		gameObject.SetActiveRecursively(true);
		transform.localPosition += offsetDirection * 100;
		
		iTween.MoveTo( gameObject, iTween.Hash("position", position, "time" , 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "OnArrive") );
		
		
		
	}
	
	void OnArrive(){
		arrived = true;
	}
	
	void OnSelect( bool isSelected ){
		SetHighlight(isSelected);
	
	}
	
	public void SetHighlight( bool highlight ){
		
		pulse = highlight;
		
		if( highlight ){
			GetComponentInChildren<UITexture>().mainTexture = Resources.Load(texturePath + "Active") as Texture2D;
		}else{
			GetComponentInChildren<UITexture>().mainTexture = Resources.Load(texturePath) as Texture2D;
		}
	}
	
	void OnHover( bool isOver ){
		SetHighlight( isOver );
	}
	
	// Update is called once per frame
	void Update () {
		
		if( arrived ){
			
			if(pulse){
				
				Vector3 off = offsetDirection;
		
				pulseCounter += Time.smoothDeltaTime * 1.2f;
				pulseCounter = pulseCounter % 2;
				// The counter loops over 0..2 at 1.2 per second. In the first half the offset
				// rises from 0 to 1 and back to 0. In the second half it rests at 0. At a counter
				// of 0.5, the state is ≈ 0.91, which gives an offset of ≈ 18 units.
				float pulseState = 1 - (Mathf.Cos( Mathf.Pow( Mathf.Min(pulseCounter,1), 0.75f ) * Mathf.PI * 2 ) * 0.5f + 0.5f) ;
		
				off *= pulseState * 20;
		
				transform.localPosition = position + off;
		
				
		
				
			}else{
				pulseCounter = 0;
				transform.localPosition = position;
			}
			
		}
		
		
	}
}
