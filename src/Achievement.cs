/*
 * Base for achievements whose state is saved per object. Awake loads that state under an
 * identifier built from the GameObject name. Subclasses supply getCurrentPercentage and call
 * markAsLocalComplete when their condition holds. The first completion dispatches a notification,
 * adds to a saved counter and requests a report, then saves CompletedLocal; the coin reward waits
 * for the notification's callback. CompletedRemoteReported is final, since saveState ignores every
 * change once it is reached.
 */
using UnityEngine;

public abstract class Achievement : MonoBehaviour{
    public const int ACHIEVEMENT_COIN_REWARD = 250;
	
	public string identifier 				{ get; private set; }
	
	public AchievementState localState 		{ get; private set; }
	public string achievementName;
	public bool isScoreAchievement;
	
	private double reportedPercentage;

    /// <summary>
    /// The object name must have at least three characters, since Substring(0, 3) throws otherwise.
    /// The saved int under the identifier is cast straight to AchievementState.
    /// </summary>
    public virtual void Awake() {

        string idBeginning = gameObject.name.Substring(0, 3);
        identifier = "valvorio.smashtheoffice.achievement" + idBeginning;
        localState = (AchievementState)SaveManager.loadValueInt(identifier);
        
    }
	#region OLD_REPORTING
	/// <summary>
	/// Outside debug builds this does nothing; in them it moves CompletedLocal straight to
	/// CompletedRemoteReported.
	/// </summary>
	public void reportProgress() {
		if(localState == AchievementState.CompletedRemoteReported) 
			return;

		if (Debug.isDebugBuild && localState == AchievementState.CompletedLocal) 
			completeAchievement();
    }

	/// <summary>
	/// True whenever the value last stored by setFullPercentage differs from the current
	/// percentage, including before setFullPercentage has run, unless the current percentage is 0.
	/// </summary>
	public bool needToReportGameCenter() {
		return reportedPercentage != getCurrentPercentage();
	}
	
	private void reportCallback(bool _reportingWasSuccessful) {
		if (_reportingWasSuccessful && localState == AchievementState.CompletedLocal)
			completeAchievement();
	}
	
	public void setFullPercentage () {
		reportedPercentage = getCurrentPercentage();
	}
	
	public abstract double getCurrentPercentage();
	#endregion
	
	private void completeAchievement() {
		saveState(AchievementState.CompletedRemoteReported);
	}
	/// <summary>
	/// Handed to the notification event below, so the coins and the PostIt object come when that
	/// handler invokes it, not at the moment of completion.
	/// </summary>
	private void rewardNotificationShownCallback () {
		Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, ACHIEVEMENT_COIN_REWARD, false, false));
		T3D.instantiate("PostIt");
	}
	
    public void saveState(AchievementState _newState) {
        if (localState == AchievementState.CompletedRemoteReported) return;
        localState = _newState;
        SaveManager.saveValue(identifier, (int)localState);
    }
	
	/// <summary>
	/// marks the achievement as complete. must be called when achievement is complete
	/// </summary>
	protected void markAsLocalComplete() {
		// do nothing if state is reported
		if (localState == AchievementState.CompletedRemoteReported) 
			return;
		// finish
		if (localState != AchievementState.CompletedLocal) {
            // Score achievements pass true as the notification's restart flag.
            bool needToRestart = isScoreAchievement;

            string text = string.Format("{0} done\n${1} bonus",achievementName,ACHIEVEMENT_COIN_REWARD);
			Lantalin.dispatchEvent(new NotificationPEventObject(PEvent.SendNotification,text,needToRestart,rewardNotificationShownCallback));
            
			SaveManager.addToValue("CompletedAchievementsCount", 1);
			Lantalin.dispatchEvent(new MessagePEventObject(PEvent.CompletedAchievement,achievementName.ToString()));
			Lantalin.dispatchEvent(new PEventObject(PEvent.ReportAchievements));
        }

        // Also runs when the state is already CompletedLocal; the check above keeps the
        // notification, counter and report from repeating.
        saveState(AchievementState.CompletedLocal);
    }
}
