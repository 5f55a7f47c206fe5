/*
 * All-or-nothing progress: 100 once in either completed state, otherwise 0.
 */
using UnityEngine;

public class VisitYoutubeRequirement : Achievement {

	public override double getCurrentPercentage(){
		switch(localState){
		case AchievementState.CompletedLocal:
		case AchievementState.CompletedRemoteReported:
			return 100;
		default:
			return 0;
		}
	}
}
