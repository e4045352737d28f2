using UnityEngine;

public class MineArmTrigger : MonoBehaviour, IEventTrigger
{
    public Mine mine;
	
	public void OnTrigger( Combatant obj)
	{
		//Only affect players
        if (obj.affinity == Affinity.NEUTRAL)
            return;
				
        // Players of any affinity other than None can arm the mine, and the trigger turns itself
        // off after the first one.
        if (mine.Armed == false)
        {
            mine.Arm(obj);
        }
			
			
        //Once armed, disable the trigger object as we don't need it anymore.
        gameObject.SetActive(false);
    }
}
