/*
 * Fighter AI that supplies radio lines for calling for help and for kills. Large-kill and
 * exploding lines are empty strings, and subclasses may override any of them.
 */
using UnityEngine;

public class FighterController : BaseShipAIController {

	virtual protected string SentenceCallForHelp() {
		return "I need a little help here!";
	}
	
	virtual protected string SentenceDestroyedEnemy() {
		return "I got one!";
	}
	
	virtual protected string SentenceDestroyedLargeEnemy() {
		return string.Empty;
	}
	
	virtual protected string SentenceExploding() {
		return string.Empty;
	}
}
