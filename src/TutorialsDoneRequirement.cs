/*
 * Completes after one saved round: RoundCount 0 gives 0 percent, and any count of 1 or more caps
 * at 100.
 */
using UnityEngine;

public class TutorialsDoneRequirement : TotalRequirement {
	public override void Awake(){
		totalRequired = 1;
		dataKey = "RoundCount";
		base.Awake();
	}
	
	/// <summary>
	/// Same calculation as TotalRequirement's, with totalRequired fixed at 1.
	/// </summary>
	public override double getCurrentPercentage(){
		double percentage = 0;
		if(localState == AchievementState.CompletedLocal || localState == AchievementState.CompletedRemoteReported){
			percentage = 100;
		}else {
			percentage = ((double)SaveManager.loadValueInt(dataKey)/(double)totalRequired)*100.0f;
		}
		if(percentage > 100){
			return 100;
		}
		return percentage;
	}
}
