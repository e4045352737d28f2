/*
 * Shows a mission summary card. It flies in tilted from below, shows the mission description and
 * image, and on Continue flies out upward. It then raises onWindowCloses and destroys itself.
 * SetContent sizes the image and snaps the text onto a 28-unit line grid.
 */
using UnityEngine;
using PS.Utils;

public class MissionStartSummary : MonoBehaviour {
	
	public UILabel lblMission;
	public GameObject bnContinue;
	public UITexture missionImage;
	/// <summary>
	/// Raised with the card's GameObject once the exit move completes, just before the card is
	/// destroyed.
	/// </summary>
	public delegate void WindowClosesDelegate(GameObject go);
	public event WindowClosesDelegate onWindowCloses;
	public UITexture background; 
	
	private float minTextY = 175;
	private float lineHeight = 28;
	
	// Use this for initialization
	void Start () {
		UIEventListener.Get(bnContinue).onClick += OnClick;
		
		// Starting 500 below and tilted 20° gives MoveIn its start pose.
		transform.localPosition = new Vector3( 0, -500, 0 );
		transform.localEulerAngles = new Vector3(0,0,20);
		MoveIn();
		
		UICamera.selectedObject = bnContinue;

	}
	
	void MoveIn(){
		gameObject.SetActiveRecursively( true );
		SoundManager.Instance.PlaySound( SoundManager.Instance.SFX_GUI_PageInOut, true );

		float duration = 0.4f;
		
		float uiScale = DeviceSpecific.MainUIScale;
		
		iTween.MoveTo( gameObject, iTween.Hash( 
			"position", new Vector3(0,0,0), 
			"islocal", 	true, 
			"time", 	duration,
			"easetype", iTween.EaseType.easeOutCubic 
		));
		
		iTween.RotateTo( gameObject, iTween.Hash( 
			"rotation", new Vector3(0,0,0), 
			"islocal", 	true, 
			"time", 	duration, 
			"easetype", iTween.EaseType.easeOutCubic 
		));
		
		// Two chained scale tweens squash the width to 0.9 for the first 30% of the move and
		// restore it over the remaining 70%. Both include the UI scale.
		iTween.ScaleTo( gameObject, iTween.Hash( 
			"scale", new Vector3(0.9f,1,1) * uiScale, 
			"islocal", 	true, 
			"time", 	duration * 0.3f, 
			"easetype", iTween.EaseType.easeOutQuad 
		));
		
		iTween.ScaleTo( gameObject, iTween.Hash( 
			"scale", new Vector3(1,1,1) * uiScale,
			"islocal", 	true, 
			"time", 	duration * 0.7f, 
			"delay",    duration * 0.3f,
			"easetype", iTween.EaseType.easeInOutQuad 
		));
		
		
	}
	
	void MoveOut(){
	
		SoundManager.Instance.PlaySound( SoundManager.Instance.SFX_GUI_PageInOut, true );

		float duration = 0.3f;
		
		float uiScale = DeviceSpecific.MainUIScale;
		
		// Completion of this move calls MoveOutCallback, 0.3 s after MoveOut.
		iTween.MoveTo( gameObject, iTween.Hash( 
			"position", new Vector3(0,500,0), 
			"islocal", 	true, 
			"time", 	duration,
			"easetype", iTween.EaseType.easeInCubic,
			"oncomplete", "MoveOutCallback")
		);
		
		iTween.RotateTo( gameObject,  iTween.Hash( 
			"rotation", new Vector3(0,0,-20), 
			"islocal", 	true, 
			"time", 	duration, 
			"easetype", iTween.EaseType.easeInCubic  
		));
		
		iTween.ScaleTo( gameObject, iTween.Hash(
			"scale", new Vector3(0.9f,1,1) * uiScale, 
			"islocal", 	true, 
			"time", 	duration * 0.7f, 
			"easetype", iTween.EaseType.easeInQuad 
		));
		
		iTween.ScaleTo( gameObject, iTween.Hash(
			"scale", new Vector3(1,1,1) * uiScale, 
			"islocal", 	true, 
			"time", 	duration * 0.3f, 
			"delay",    duration * 0.7f,
			"easetype", iTween.EaseType.easeInOutQuad 
		));
		
		
	}
	
	void MoveOutCallback(){
		gameObject.SetActive(false);
		
		if( onWindowCloses != null ){
		
			onWindowCloses( this.gameObject );
			
		}
		
		Destroy( this.gameObject );
	}
	
	public void SetContent(string mission, string imagePath){
		
		lblMission.text = mission;
		
		// ugly hack.
		
		float height = lblMission.font.CalculatePrintedSize( lblMission.font.WrapText( mission, 800 / lblMission.transform.localScale.x , 500 ), false, UIFont.SymbolStyle.None ).y * lblMission.transform.localScale.y;
		
		Logger.Log("Text Height: " + height);
		
		missionImage.mainTexture = Resources.Load( imagePath ) as Texture2D;
		missionImage.transform.localScale = new Vector3( missionImage.mainTexture.width, missionImage.mainTexture.height, 1);
		
		float origin = 127;
		
		
		float yMin = 180;
		float yMax = 370;
		
		// centerY = 180 − 185 = −5. For a 200-high image and 100 of text, extraHeight = 173 and y
		// ≈ 208.5, below the 307 cap.
		float centerY = yMin - yMax / 2;
		
		float extraHeight = missionImage.transform.localScale.y + height - origin;
		
		Vector3 imagePos = missionImage.transform.localPosition;
		imagePos.y = Mathf.Min( centerY + extraHeight / 2 + origin, yMin + origin );
		missionImage.transform.localPosition = imagePos;
		
		// for the text too:
		
		float texty =  missionImage.transform.localPosition.y - missionImage.mainTexture.height;
		// Snaps the text down onto a 28-unit grid below 175. A raw y of 100 gives ceil(75 / 28) =
		// 3, so y = 175 − 84 = 91.
		texty = minTextY - Mathf.Ceil( (minTextY - texty) / (lineHeight) ) * lineHeight;
		lblMission.transform.localPosition = new Vector3( lblMission.transform.localPosition.x, texty, 0 );
		
	}
	
	void OnClick( GameObject bn ){
		
		switch( bn.name ){
			
		case "BnContinue":
			MoveOut();
			
			break;
		}
	}
}
