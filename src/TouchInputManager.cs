using UnityEngine;

/// <summary>
/// A touch record that survives between frames, keeping its start position, duration, assigned GUI
/// element and user data.
/// </summary>
public class GUITouch { //class to store touches in
	public int fingerId = 0;
	public Vector2 startPosition = Vector2.zero, position = Vector2.zero;
	public Vector2 deltaPosition = Vector2.zero;
	public float deltaTime = 0, totalDuration = 0;
	public int tapCount = 0;
	public TouchPhase phase;
	public Touch realTouch = new Touch();
	public TouchGUIElement assignedElement = null;
	public object data;

	public GUITouch(){}

	public GUITouch(int id, Vector2 startPos, Vector2 pos, Vector2 dPos, float dTime, float duration, int taps, 
		TouchPhase tPhase, Touch touch, TouchGUIElement guiElement, object data) {
		this.fingerId = id;
		this.startPosition = startPos;
		this.position = pos;
		this.deltaPosition = dPos;
		this.deltaTime = dTime;
		this.totalDuration = duration;
		this.tapCount = taps;
		this.phase = tPhase;
		this.realTouch = touch;
		this.assignedElement = guiElement;
		this.data = data;
	}
}

public static class Touches { //Stores GUITouch objects, very much like Input.touches

	public static int touchCount = 0; //equates to Input.touchCount
	public static GUITouch[] touches = new GUITouch[0]; //equates to Input.touches

	/// <summary>
	/// Out-of-range indexes return a blank touch rather than throwing.
	/// </summary>
	public static GUITouch GetTouch(int index){
		if(index < touches.Length){
			return touches[index];
		} else {
			return new GUITouch();
		}
	}
}



/// <summary>
/// Rebuilds Touches.touches each frame by matching Unity touches to last frame's records by
/// fingerId.
/// </summary>
public class TouchHandler : MonoBehaviour {

	private int _Index; //Sets the amount of touches 
	private System.Collections.Generic.List<bool> _UsedTouchesList = new System.Collections.Generic.List<bool>(); //Checks for used touches
	private System.Collections.Generic.List<GUITouch> _OldTouchesList = new System.Collections.Generic.List<GUITouch>(); //Save the old touches
	private System.Collections.Generic.List<GUITouch> _TouchList = new System.Collections.Generic.List<GUITouch>(); //Updates the old touches
	private System.Collections.Generic.List<Touch> _NewTouchesList = new System.Collections.Generic.List<Touch>(); //Gets the new touches
	//this lists work together to accept touches

	private GUITouch[] _InitTouchArray = new GUITouch[0];

	void Start(){
		Touches.touches = new GUITouch[0];
		Touches.touchCount = 0;
		// Holds at most 100 touches per frame; extra new touches are dropped.
		_InitTouchArray = new GUITouch[100]; //Max of touches saved
	}
	
	void Update(){
		ClearLists();

		_OldTouchesList.AddRange(Touches.touches);//make a copy of current touches (our state before o touch event)
		_NewTouchesList.AddRange(Input.touches);//make copy of current mobile touches (changes after touch event fires)
		_UsedTouchesList.AddRange(new bool[_NewTouchesList.Count]);
		_TouchList.AddRange(_InitTouchArray);

		_Index = 0; //Sets the number of touches to 0

		for(int oI = 0; oI < _OldTouchesList.Count; oI++){ //Set for loop for old touches list
			// Records already Ended last frame are discarded, so an Ended record is reported for
			// exactly one frame.
			if(_OldTouchesList[oI].phase != TouchPhase.Ended) { //If phase of the touch isn't ended
				bool addedTouch = false; //Set new touch to false
				for(int nI = 0; nI < _NewTouchesList.Count; nI++){ //for loop for new touches list
					if(_OldTouchesList[oI].fingerId == _NewTouchesList[nI].fingerId) { //If the touch Id is the same 
						_TouchList[_Index] = UpdateTouch(_OldTouchesList[oI], _NewTouchesList[nI]); //Touch list is updated with the old touches and new touches
						_Index ++; //Add 1 to the touch index
						_UsedTouchesList[nI] = true; //Sets the used touched to true
						addedTouch = true; //Sets the new touch to true
						break; //Break the loop
					}
				}

				// A finger that vanished from Input.touches is kept one more frame marked Ended so
				// its element gets OnTouchEnded.
				if(!addedTouch){ //If new touch is false
					_TouchList[_Index] = EndTouch(_OldTouchesList[oI]); //End of touch
					_Index ++; //Adds 1 to the touch index
				}
			}
		}

		for(int nI = 0; nI < _NewTouchesList.Count; nI ++) {
			// Only fingers not matched to an existing record start new touches.
			if(!_UsedTouchesList[nI] && _Index < _TouchList.Count){ //set for loop for new touches started and when the index is less than the touch list
				_TouchList[_Index] = StartTouch(_NewTouchesList[nI]); //New touch started
				_Index ++;
			}
		}
		
		Touches.touches = new GUITouch[_Index];

		for( int i = 0; i < _Index; i++ ) {
			Touches.touches[i] = _TouchList[i];
		}

		Touches.touchCount = _Index;
		//take altered copy of touch list and assign to Touches
	}

	void ClearLists() { //clear all lists before the update
		_OldTouchesList.Clear();
		_NewTouchesList.Clear();
		_UsedTouchesList.Clear();
		_TouchList.Clear();
	}

	GUITouch StartTouch( Touch newTouch ) { //Start touch adding data
		return new GUITouch( newTouch.fingerId, newTouch.position, newTouch.position, newTouch.deltaPosition, newTouch.deltaTime, 0, newTouch.tapCount,
			TouchPhase.Began, newTouch, null, null );
	}

	GUITouch UpdateTouch( GUITouch oldTouch, Touch newTouch ) { //Update touch when its working adding data
		TouchPhase phase;
		// Phase is derived by comparing positions, not taken from Unity's own phase.
		if(oldTouch.position == newTouch.position){
			phase = TouchPhase.Stationary;
		} else {
			phase = TouchPhase.Moved;
		}

		// Carries over start position, assigned element and data; duration grows by unscaled
		// smoothDeltaTime.
		return new GUITouch(newTouch.fingerId, oldTouch.startPosition, newTouch.position, newTouch.deltaPosition, 
		                     newTouch.deltaTime, oldTouch.totalDuration + Time.smoothDeltaTime, newTouch.tapCount, phase,
			                 newTouch, oldTouch.assignedElement, oldTouch.data );

	}

	GUITouch EndTouch( GUITouch oldTouch ) { //End the touches with most data detected
		return new GUITouch(oldTouch.fingerId, oldTouch.startPosition, oldTouch.position, oldTouch.deltaPosition, oldTouch.deltaTime,
			oldTouch.totalDuration, oldTouch.tapCount, TouchPhase.Ended, oldTouch.realTouch, oldTouch.assignedElement, oldTouch.data);
	}
	
	void OnDestroy() {
		PS.Utils.Logger.Log("Clearing Touches!");
		// Resets the shared static state so a later scene does not see stale touches.
		Touches.touchCount = 0;
		Touches.touches = new GUITouch[0];
	}
}


public class TouchInputManager : MonoBehaviour {

	void Awake() {
		Input.multiTouchEnabled = true;
	}

	void Update() {
		for(int i = 0; i < Touches.touchCount; i ++) {
			GUITouch oT = Touches.touches[i];
			// Uses the NGUI camera; only layer 19 is hit-tested, and only when a touch begins.
			Ray ray = UICamera.mainCamera.ScreenPointToRay(new Vector3( oT.position.x, oT.position.y, 1f ));
			ray.direction.Normalize();
			
			if(oT.phase == TouchPhase.Began) {
				RaycastHit hit;
				Physics.Raycast( ray, out hit, float.PositiveInfinity, 1 << 19 );
				if(hit.collider != null) {
					TouchGUIElement t = hit.collider.GetComponent<TouchGUIElement>();			
					if( t != null )
					{
						oT.assignedElement = t;
						t.OnTouchStarted( oT );
					}
				}
			}
			else if( oT.assignedElement != null ){
				if( oT.phase == TouchPhase.Ended || oT.phase == TouchPhase.Canceled )
					oT.assignedElement.OnTouchEnded( oT );
				else if( oT.phase == TouchPhase.Moved || oT.phase == TouchPhase.Stationary )
					oT.assignedElement.OnTouchUpdate( oT );
			}
		}
	}
}
