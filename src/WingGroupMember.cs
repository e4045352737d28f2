/*
 * Registers its ship with WingGroupManager in Awake, and as leader when flagged, unless the
 * difficulty gate or the "undefined" group ID skips it. Start marks over-difficulty ships for
 * deletion.
 */
using UnityEngine;

public class WingGroupMember : MonoBehaviour 
{
	private BaseShip ship;
	
	public bool leader = false;
	public string groupID = "undefined";
	public GameDifficulty useAtDifficulty;
	
	private void Awake()
	{
		ship = GetComponent<BaseShip>();
		
		if ( useAtDifficulty > GameStateManager.Instance.CurrentState.difficulty )
		{
			return;
		}
		
		if(groupID == "undefined") return;
		WingGroupManager.Instance.RegisterMember(GetComponent<BaseShip>(), groupID);
		if(leader) WingGroupManager.Instance.SetMemberToLeader(GetComponent<BaseShip>(), groupID);
	}
	
	private void Start()
	{
		if ( useAtDifficulty > GameStateManager.Instance.CurrentState.difficulty )
		{
			GetComponent<ActiveObject>().markedForDeletion = true;
		}
		
		if(groupID == "undefined") return;
		// Recomputed from the manager, so this flag is false when another ship took the lead after
		// this one.
		leader = (WingGroupManager.Instance.GetWingleader(groupID) == ship);
	}
}
