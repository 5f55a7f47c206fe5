/*
 * Counter achievement comparing saved TotalCoins against the inspector-set requiredAmount.
 */
using UnityEngine;

public class TotalCoinsRequirement : TotalRequirement {
	
	public int requiredAmount = 0;
	
	public override void Awake(){
		totalRequired = requiredAmount;
		dataKey = "TotalCoins";
		base.Awake();
	}
}
