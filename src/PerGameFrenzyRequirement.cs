/*
 * Achievement with all-or-nothing progress: 100 in either completed state, else 0.
 */
using UnityEngine;

public class PerGameFrenzyRequirement : Achievement {
	
	private int frenziesGainedInCurrentGame;
	public int totalRequired = 2;
	
    public override double getCurrentPercentage() {
        if (localState == AchievementState.CompletedLocal || localState == AchievementState.CompletedRemoteReported) {
            return 100;
        }
        return 0;
    }
}
