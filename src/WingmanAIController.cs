using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fighter AI that takes short player orders lasting durationOfRequestedState seconds and then
/// returns to its earlier state.
/// </summary>
public class WingmanAIController : FighterController
{
	protected float durationOfRequestedState = 15f;
	protected BaseShipAIController.AIState requestedState = BaseShipAIController.AIState.idle;
	protected float requestedStateCounter = 0f;
	protected List<BaseShip> normalSpecificsToDefend = null;
	protected List<BaseShip> normalSpecificsToDestroy = null;
	protected BaseShipAIController.AIState previousState;	
	protected bool normalHintDontChangeState = false;
	
	public bool RequestAttackTarget(BaseShip newTarget)
	{
		// Saves the normal assignments only when no order is active, so stacked orders still
		// return to the state before the first one.
		if ( this.requestedState == BaseShipAIController.AIState.idle )
		{
			// cache old target
			this.normalHintDontChangeState = this.hintDontChangeState;
			this.normalSpecificsToDestroy = this.specificsToDestroy;
			this.normalSpecificsToDefend = this.specificsToDefend;
			this.previousState = this.aiState;
		}
		
		// A null target cancels any active order and returns false.
		if ( newTarget == null )
		{
			this.RevertToNormalOps();
			return false;
		}
		
		// "Please, destroy this one for me"
		this.specificsToDestroy = new List<BaseShip>{newTarget};
		this.requestedState = BaseShipAIController.AIState.attackSpecifics;
		this.requestedStateCounter = this.durationOfRequestedState;
		this.hintDontChangeState = true;
		
		return true;
	}
	
	public bool RequestStayClose(BaseShip defensible)
	{
		if ( this.requestedState == BaseShipAIController.AIState.idle )
		{
			// cache old defense and destroy assignments
			this.normalHintDontChangeState = this.hintDontChangeState;
			this.normalSpecificsToDestroy = this.specificsToDestroy;
			this.normalSpecificsToDefend = this.specificsToDefend;
			this.previousState = this.aiState;
		}
		
		// "Please, defend this one for me"
		this.specificsToDefend = new List<BaseShip>{defensible};
		this.requestedState = BaseShipAIController.AIState.stayCloseToSpecificsToDefend;
		this.requestedStateCounter = this.durationOfRequestedState;
		this.hintDontChangeState = true;
		
		return true;
	}
	
	public bool RequestAttackFreely()
	{
		this.RevertToNormalOps();
		return true;
	}
	
	public bool RequestStatus()
	{
		return true;
	}
	
	/// <summary>
	/// Restores the saved targets and hint, and clears the order so a new order saves state again.
	/// </summary>
	public void RevertToNormalOps()
	{
		// revert old things
		if ( this.normalSpecificsToDestroy != null )
		{
			this.specificsToDestroy = this.normalSpecificsToDestroy;
			this.normalSpecificsToDestroy = null;
		}
		if ( this.normalSpecificsToDefend != null )
		{
			this.specificsToDefend = this.normalSpecificsToDefend;
			this.normalSpecificsToDefend = null;
		}
		this.hintDontChangeState = this.normalHintDontChangeState;
		// The earlier AI state is restored only if the saved hint was set.
		if(this.hintDontChangeState)
		{
			aiState_ = previousState;
		}
		
		// our order has been fulfilled (protect x or kill y)
		this.requestedState = BaseShipAIController.AIState.idle;
		this.requestedStateCounter = 0f;		
	}
	
	protected override void Update()
	{	
		// processing our temporary orders
		if ( this.requestedState != BaseShipAIController.AIState.idle )
		{
			// if we have a valid order then push it to the parent
			aiState_ = this.requestedState;

			// time is ticking down. don't overstay our welcome to obey the player's whims
			this.requestedStateCounter -= GlobalTime.smoothDeltaTime;
			if ( this.requestedStateCounter < 0f )
			{
				this.RevertToNormalOps();
			}
			
			// kill this order if we're ordered to destroy someone particular and there's no valid target
			if ( this.requestedState == BaseShipAIController.AIState.attackSpecifics && this.specificsToDestroy.Count == 0 )
			{
				this.RevertToNormalOps();
			}
		}
		
		// run parent's update
		base.Update();		
	}
	
	/// <summary>
	/// Empty by default; subclasses can supply the spoken lines.
	/// </summary>
	protected virtual string SentenceObeyAttackTarget() { return string.Empty;}
	protected virtual string SentenceObeyHelpMe() { return string.Empty;}
	protected virtual string SentenceClearingOrders() { return string.Empty;}
	protected virtual string SentenceDisobeyOrder() { return string.Empty;}
	protected virtual string SentenceDisobeyOrderBecauseNoTarget() { return string.Empty;}
	protected virtual string SentenceClearingOrdersOnOwnAccount() { return string.Empty;}
	protected virtual string SentenceStatusReportFine() { return string.Empty;}
	protected virtual string SentenceStatusReportLightDamage() { return string.Empty;}
	protected virtual string SentenceStatusReportSevereDamage() { return string.Empty;}
}
