/*
 * Score achievement whose saved key depends on buzzRequired: either the all-time total or one of
 * four per-buzz high scores.
 */
using UnityEngine;

public class TotalScoreRequirement : TotalRequirement {
	
	public enum Buzz {
		Any_or_none,
		None,
		Energy,
		Explosion,
		Luck
	}
	
	
	
	public int requiredAmount = 0;
	
	public Buzz buzzRequired;
	
	public override void Awake(){
		totalRequired = requiredAmount;
		switch(buzzRequired){
		// default shares the Any_or_none branch, so an undefined enum value also uses the all-time
		// total.
		default:
		case Buzz.Any_or_none:
			dataKey = "allTimeScoreTotal";
			break;
		case Buzz.None:
			dataKey = "VanillaHigh";
			break;			
		case Buzz.Energy:
			dataKey = "NRGHigh";
			break;			
		case Buzz.Explosion:
			dataKey = "XPLHigh";
			break;
		case Buzz.Luck:
			dataKey = "LCKHigh";
				break;	
				
		}
		base.Awake();
	}
}
