/*
 * Shows the save/load slot list. Start fills each slot from the states deserialized by
 * GameStateManager, assigns slot types by index, and links the slot buttons and the cancel button
 * into a keyboard navigation loop. When cloud data arrives, the cloud-loaded subscription
 * refreshes the last slot. The panel closes itself on a cancel click or cancel key, scheduling its
 * destruction and then raising onWindowCloses.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadAndSavePanel : MonoBehaviour 
{
	public delegate void WindowClosesDelegate(GameObject go);
	public event WindowClosesDelegate onWindowCloses;

	public GameObject elementsParent;
	public UILabel lblHeadline;
	public GameObject bnCancel;
	public GameObject connectingOverlay;

	public List<SaveGameSlot> slots;

	private bool isLoadPanel = false;

	private GameObject lastSelectedObject;

	public bool IsLoadPanel
	{
		get
		{
			return isLoadPanel;
		}
		set
		{
			isLoadPanel = value;
			foreach (SaveGameSlot slot in slots)
			{
				slot.ActionIsLoad = isLoadPanel;
			}
			if (isLoadPanel)
			{
				lblHeadline.text = "Load Game";
			}
			else
			{
				lblHeadline.text = "Save Game";
			}
		}
	}

	void OnDestroy()
	{
		if (GameStateManager.Instance != null && GameStateManager.Instance.gameObject != null)
			GameStateManager.Instance.onCloudStateLoaded -= CloudSlotLoaded;
	}

	void Start()
	{
		// Pushes the current mode to every slot and to the headline, even if it was never set
		// through the property.
		IsLoadPanel = isLoadPanel;

		GameStateManager.Instance.onCloudStateLoaded += CloudSlotLoaded;

		if(Social.localUser.authenticated)
		{
			Debug.Log ("#### User authenticated. Showing overlay");
			connectingOverlay.SetActive(true);
		}
		
		GameStateManager.Instance.DeserializeSlots();
		
		for (int slotIndex = 0; slotIndex < slots.Count; slotIndex++)
		{
			SaveGameSlot slot = slots[slotIndex];
			slot.parentPanel = this;
			// Index 0 is the autosave slot and gets no SlotNumber, index 4 is the iCloud slot, and
			// every other index is a regular numbered slot.
			if (slotIndex == 0)
			{
				slot.Type = SaveGameSlot.SlotType.AutoSave;
			}
			else if (slotIndex == 4)
			{
				slot.Type = SaveGameSlot.SlotType.iCloud;
				slot.SlotNumber = slotIndex;
			}
			else
			{
				slot.Type = SaveGameSlot.SlotType.Default;
				slot.SlotNumber = slotIndex;
			}

			// An unavailable cloud slot still gets navigation keys, but no overwrite callback and
			// no state.
			if (slot.Type == SaveGameSlot.SlotType.iCloud && GameStateManager.Instance.IsCloudAvailable() == false)
			{
				slot.InitializeWithICloudUnavailable();
				slot.bnAction.gameObject.AddComponent<UIButtonKeys>();
				continue;
			}

			GameState? state = GameStateManager.Instance.GetState(slotIndex);
			
			slot.bnAction.gameObject.AddComponent<UIButtonKeys>();
			
			slot.onAlertCloseCallback = OnOverwriteAlertCloses;
			
			// A slot with no stored state shows as empty; otherwise it shows mission, difficulty
			// and last save date.
			if (!state.HasValue)
			{
				slot.IsEmpty = true;
				continue;
			}
			
			slot.IsEmpty = false;

			GameState lState = (GameState)state;
			slot.Initialize(lState.missionNumber, lState.difficulty, lState.lastSavedDate);
		}


	
			
		elementsParent.transform.localPosition = new Vector3(0, -50, 0);
		iTween.MoveTo(elementsParent, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

		UIEventListener.Get(bnCancel).onClick += delegate(GameObject g)
		{
			Destroy(this.gameObject, 0.0001f);
			if (onWindowCloses != null) onWindowCloses(this.gameObject);	
		};
		bnCancel.AddComponent<UIButtonKeys>();
		bnCancel.AddComponent<PSButtonHighlight>();
		
		// Cancel is the fallback selection and is replaced below by the first active slot, if
		// there is one.
		UICamera.selectedObject = bnCancel;
		
		SaveGameSlot lastSlot = null;
		// Chains the active slot buttons top to bottom: cancel sits above the first, each slot
		// sits above the next, and the last wraps back to cancel. Inactive slots and buttons
		// without UIButtonKeys are skipped.
		for (int slotIndex = 0; slotIndex < slots.Count; slotIndex++)
		{
			SaveGameSlot slot = slots[slotIndex];
			if (slot.bnAction.gameObject.activeInHierarchy == false) continue;

			slot.bnAction.gameObject.AddComponent<PSButtonHighlight>();
			
			UIButtonKeys bKeys = slot.bnAction.gameObject.GetComponent<UIButtonKeys>();
			if (bKeys == null)
				continue;
			
			if (lastSlot != null)
			{
				bKeys.selectOnUp = lastSlot.bnAction.gameObject.GetComponent<UIButtonKeys>();
				lastSlot.bnAction.GetComponent<UIButtonKeys>().selectOnDown = bKeys;
			}
			else
			{
				bKeys.selectOnUp = bnCancel.GetComponent<UIButtonKeys>();
				UICamera.selectedObject = slot.bnAction.gameObject;
				bnCancel.GetComponent<UIButtonKeys>().selectOnDown = bKeys;
			}
			lastSlot = slot;
		}
		if (lastSlot != null)
		{
			lastSlot.bnAction.GetComponent<UIButtonKeys>().selectOnDown = bnCancel.GetComponent<UIButtonKeys>();
			bnCancel.GetComponent<UIButtonKeys>().selectOnUp = lastSlot.bnAction.GetComponent<UIButtonKeys>();
		}
	}

	/// <summary>
	/// Hides the overlay only on failure and unsubscribes itself. It then shows the overlay again
	/// if the user is authenticated, and re-reads the slots.
	/// </summary>
	public void AndroidAuthComplete(bool success){
		Debug.Log ("#### Auth Complete");
		if (!success) {
			connectingOverlay.SetActive(false);
		}
		AchievementsWrapper.onAuthenticationComplete -= AndroidAuthComplete;

		if(Social.localUser.authenticated)
		{
			Debug.Log ("#### User authenticated. Showing overlay");
			connectingOverlay.SetActive(true);
		}

		GameStateManager.Instance.DeserializeSlots();
	}

	private void CloudSlotLoaded() {
		Debug.Log ("#### Slot Loaded callback");
		connectingOverlay.SetActive (false);
		// The last slot in the list is taken as the cloud slot.
		GameState? state = GameStateManager.Instance.GetState(slots.Count - 1);
		SaveGameSlot cloudSlot = slots[slots.Count - 1];
		
		if (!state.HasValue)
		{
			cloudSlot.IsEmpty = true;
		}
		else
		{
			cloudSlot.IsEmpty = false;
			
			GameState lState = (GameState)state;
			cloudSlot.Initialize(lState.missionNumber, lState.difficulty, lState.lastSavedDate);
		}
	}
	
	void Update()
	{	
		// Cancel keys count only while the selection is inside this panel. The selection is
		// remembered so it can be restored after an overwrite alert.
		if (UICamera.selectedObject != null && UICamera.selectedObject.transform.IsChildOf(transform))
		{
			lastSelectedObject = UICamera.selectedObject;
			if (Input.GetKeyUp(UICamera.mainCamera.GetComponent<UICamera>().cancelKey0) 
			    || Input.GetKeyUp(UICamera.mainCamera.GetComponent<UICamera>().cancelKey1))
			{
				Destroy(this.gameObject, 0.0001f);
				if (onWindowCloses != null) onWindowCloses(this.gameObject);	
			}
		}
	}
	
	private void OnOverwriteAlertCloses(bool cancelled)
	{
		UICamera.selectedObject = lastSelectedObject;
	}
}
