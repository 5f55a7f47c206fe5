/*
 * Counter achievement comparing saved RoundCount against the inspector-set requiredAmount.
 */
using UnityEngine;

public class TotalRoundsRequirement : TotalRequirement {
	
	public int requiredAmount = 0;
	
	public override void Awake(){
		totalRequired = requiredAmount;
		dataKey = "RoundCount";
		base.Awake();
	}
}
