/*
 * Counter achievement comparing saved TotalEpicLines against the inspector-set requiredAmount.
 */
using UnityEngine;

public class TotalEpicLineRequirement : TotalRequirement {
	
	public int requiredAmount = 0;
	
	public override void Awake(){
		totalRequired = requiredAmount;
		dataKey = "TotalEpicLines";
		base.Awake();
	}
}
