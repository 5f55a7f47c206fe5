/*
 * Counter achievement comparing saved TotalEpicLoops against the inspector-set requiredAmount.
 */
using UnityEngine;

public class TotalEpicLoopRequirement : TotalRequirement {
	
	public int requiredAmount = 0;
	
	public override void Awake(){
		totalRequired = requiredAmount;
		dataKey = "TotalEpicLoops";
		base.Awake();
	}
}
