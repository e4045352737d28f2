/*
 * Keeps a lazily created shared map from group ID strings to ordered ship lists, where the ship at
 * index 0 counts as the group's leader. Registering a ship subscribes to its onObjectDestroyed
 * event, so a destroyed ship is dropped from its group and the next ship moves up to index 0.
 * Reset discards the instance, so the next access to Instance starts with no groups. Each lookup
 * by ship scans every group in turn.
 */
using System.Collections.Generic;

public class WingGroupManager
{
	private class WingGroup
	{
		public List<BaseShip> members = new List<BaseShip>();
	}
	
	private static WingGroupManager instance;
	private Dictionary<string, WingGroup> groups = new Dictionary<string, WingGroup>();
	
	public static void Reset()
	{
		instance = null;
	}
	
	public static WingGroupManager Instance
	{
		get
		{
			if(instance == null) instance = new WingGroupManager();
			return instance;
		}
	}
	
	/// <summary>
	/// Returns 0 both for a leader and for a ship that belongs to no group, so callers cannot tell
	/// those two cases apart from the result.
	/// </summary>
	public int GetPositionOnWing(BaseShip ship)
	{
		string groupID = GetGroupForMember(ship);
		if(groupID == null) return 0;
		WingGroup group = groups[groupID];
		
		return group.members.IndexOf(ship);
	}
	
	public BaseShip GetWingleader(string groupID)
	{	
		if(!groups.ContainsKey(groupID)) return null;
		WingGroup group = groups[groupID];
		if(group.members.Count > 0) return group.members[0];
		return null;
	}
	
	public bool HasGroup(string groupID)
	{	
		return groups.ContainsKey(groupID);
	}
	
	public bool HasMember(BaseShip member)
	{
		return GetGroupForMember(member) != null;
	}
	
	/// <summary>
	/// Returns true if the ship is first in any group, not just in the group GetGroupForMember
	/// would report.
	/// </summary>
	public bool IsLeader(BaseShip member)
	{
		foreach(string id in groups.Keys)
		{
			if(groups[id].members.IndexOf(member) == 0) return true;
		}
		return false;
	}
	
	private void OnMemberDestroyed(IDamageable member)
	{
		// we have to handle this first, so that all observers (e.g. race engine)
		// don't crash their stacks trying to get leadership info
		PS.Utils.Logger.Log("member destroyed (should be first)", "default");
		string groupID = GetGroupForMember(member as BaseShip);
		if(groupID == null) return;
		
		UnregisterMember(member as BaseShip);
	}
	
	public List<BaseShip> GetMembers(string groupID)
	{
		if(!groups.ContainsKey(groupID)) return new List<BaseShip>();
		WingGroup group = groups[groupID];
		List<BaseShip> members = new List<BaseShip>(group.members);
		return members;
	}
	
	/// <summary>
	/// Registers the ship first if needed, then moves it to the front. For example, [A, B, C] with
	/// C made leader becomes [C, A, B]. The second RegisterMember call does nothing if the first
	/// one already added the ship.
	/// </summary>
	public void SetMemberToLeader(BaseShip member, string groupID)
	{
		if(!HasGroup(groupID)) RegisterMember(member, groupID);
		if(!groups[groupID].members.Contains(member)) RegisterMember(member, groupID);
		WingGroup group = groups[groupID];
		group.members.Remove(member);
		group.members.Insert(0, member);
	}
	
	/// <summary>
	/// A ship that is already in the group is neither added again nor subscribed a second time. A
	/// new group ID creates an empty group.
	/// </summary>
	public void RegisterMember(BaseShip member, string groupID)
	{
		WingGroup group;
		if(!groups.ContainsKey(groupID))
		{
			group = new WingGroup();
			groups[groupID] = group;
		}
		
		group = groups[groupID];
			
		if(!group.members.Contains(member))
		{
			group.members.Add(member);
			member.onObjectDestroyed += OnMemberDestroyed;
		}
	}
	
	public void UnregisterMember(BaseShip member)
	{
		string groupID = GetGroupForMember(member);
		if(groupID != null) UnregisterMember(member, groupID);
	}
	
	/// <summary>
	/// Unsubscribes from the ship's event before removing it, and only when the ship is actually in
	/// that group.
	/// </summary>
	public void UnregisterMember(BaseShip member, string groupID)
	{
		if(!groups.ContainsKey(groupID)) return;
		WingGroup group = groups[groupID];
		if(group.members.Contains(member))
		{
			member.onObjectDestroyed -= OnMemberDestroyed;
			group.members.Remove(member);
		}
	}
	
	public string GetGroupForMember(BaseShip member)
	{
		foreach(string id in groups.Keys)
		{
			if(groups[id].members.Contains(member)) return id;
		}
		return null;
	}
}
