/*
 * Runs the pre-mission summary scene. It scales the background to the aspect ratio, plays briefing
 * music, and after 0.5 s fades the overlay. It also builds a summary card from the current
 * mission's data and keeps it hidden for another second. When the card closes, the mission scene
 * loads.
 */
using UnityEngine;
using PS.Utils;

public class MissionSummaryScreen : MonoBehaviour {
	
	public GameObject tintedOverlay;
	public Transform uiRoot;
	public GameObject background;
	private MissionStartSummary missionSummary;
	public string nextScene;
	
	// Use this for initialization
	void Awake(){
		
		// Requests the card prefab from the asset cache in Awake, before FadeIn instantiates it
		// 0.5 s later.
		AssetCache.Instance.LoadAsset( "MainGUI/SummaryCard/MissionStartSummary" );
		
		if( DeviceSpecific.HasLargeRetinaScreen ){
			GameObject getBitMap =  background.transform.Find("Texture").gameObject;
			getBitMap.GetComponent<UITexture>().mainTexture = Resources.Load(Constants.PREFAB_ENVIRONMENT_HANGAR_TEX+"-hd") as Texture2D;
		}
	}
	
	void Start () {
		
		// Uses the same aspect-based scale as the hub: 0.8333 at 4:3, clamped to [0.8333, 1].
		float checkScale = 0.8333333f;
		checkScale *= (float)Screen.width / (float)Screen.height / 1.3333334f; //Fix Ratio around 1.333334
		checkScale = Mathf.Min(checkScale, 1f);
		checkScale = Mathf.Max(checkScale, 0.8333333f);
		
		background.transform.localScale = MathUtils.ScaleVector3(checkScale);

		tintedOverlay.renderer.material.color = Color.black;

		
		MusicManager.Instance.PlayClip("Briefing", MusicManager.Alignment.FourBeats );
			
		
		Invoke("FadeIn", 0.5f);
	}
	
	void FadeIn(){
		iTween.ColorTo(tintedOverlay, iTween.Hash("color", new Color(1,1,1,1), "time" ,0.5f, "delay", 0.3f ));
		
		GameObject gmo = Instantiate( Resources.Load("MainGUI/SummaryCard/MissionStartSummary") ) as GameObject;
		gmo.transform.parent = uiRoot;
		Utils.SetTransformToIdentity( gmo );
		missionSummary = gmo.GetComponent<MissionStartSummary>();
		
		string imgPath = GameStateManager.Instance.GetMissionData( GameStateManager.Instance.CurrentState.missionNumber ).missionSummaryImage;
		string missionDesc = GameStateManager.Instance.GetMissionData( GameStateManager.Instance.CurrentState.missionNumber ).missionSummaryText;
		nextScene = GameStateManager.Instance.GetMissionData( GameStateManager.Instance.CurrentState.missionNumber ).missionSceneID;
		
		missionSummary.SetContent( missionDesc , imgPath );
		
		missionSummary.onWindowCloses += OnSummaryCloses;
		
		// The card is kept inactive, so its Start, which runs the fly-in, does not run until
		// ShowReport activates it.
		missionSummary.gameObject.SetActive(false);
		
		Invoke("ShowReport", 1f);
	}
	
	void ShowReport(){
		missionSummary.gameObject.SetActive( true );
	}
	
	void OnSummaryCloses( GameObject go ){
		LoadingScreen.LoadLevel( nextScene );
		// Destruction is delayed 0.05 s after the level load is requested.
		Destroy( this.gameObject, 0.05f );
	}
}
