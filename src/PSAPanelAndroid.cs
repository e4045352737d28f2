/*
 * Extends PSAPanel by also sending presses of an inspector-assigned back button into the shared
 * button handler.
 */
using UnityEngine;



public class PSAPanelAndroid : PSAPanel {

	public GameObject bnBack;
	
	protected override void Start ()
	{
		base.Start ();
		
		UIEventListener.Get(bnBack).onPress += OnButtonPressed;
	}
	
	protected override void OnButtonPressed(GameObject bn, bool state)
	{
		base.OnButtonPressed(bn, state);
		
		if(bn != null)
		{
			switch(bn.name)
			{
				case "BnBack":
					break;
			}
		}
	}
}
