/*
 * Holds an empty component and the counter achievements. TotalRequirement measures a saved counter
 * under dataKey against totalRequired. Each subclass copies its inspector amount and sets its key
 * before chaining to the base Awake.
 */
using UnityEngine;

public class PutUnusedAchievementsHere : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}




public class ConsecutiveReturnsRequirement : TotalRequirement {

	public int requiredAmount = 0;
	
	public override void Awake(){
		totalRequired = requiredAmount;
		dataKey = "DaysInARow";
		base.Awake();
	}
}

public abstract class TotalRequirement : Achievement {
	
	protected string dataKey;
	protected int totalRequired = 100;
	
	public override void Awake () {

	}
	
	public void OnDestroy () {

	}
	
	/// <summary>
	/// Completed states give 100; otherwise the result is count divided by total, capped at 100, so
	/// 3 of 5 gives 60 and 7 of 5 gives 100.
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
	
	private void checkIfComplete () {
		if(SaveManager.loadValueInt(dataKey) >= totalRequired){
			markAsLocalComplete();
		}
	}
}
