/*
 * Links the game to the AGS client libraries. It submits finished-game scores to a leaderboard,
 * opens the achievements overlay and leaderboard list on request, and unlocks score-threshold
 * achievements. Awake attaches the service, profile and leaderboard handlers and starts the
 * client, and once the service is ready the local profile is requested. Achievement state lives in
 * two dictionaries keyed by the ids level1 to level21: knownAchievements holds those not yet
 * completed, and waitingForReporting holds those sent to the service and awaiting a reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewCheevosModuleAmazon : AbstractModule {

    public static event System.Action gameEndAchievementCheckEvent;

	/// <summary>
	/// Maps each achievement id to its threshold; checkAllAgainstScore looks ids up here, so every
	/// id in knownAchievements must also be a key here.
	/// </summary>
	Dictionary<string,AchievementData> achievementData; 
	Dictionary<string,AGSAchievement> knownAchievements;
	Dictionary<string,AGSAchievement> waitingForReporting;

	List<Achievement> oldAchievements;

	GameObject achievementParent;
	
	public NewCheevosModuleAmazon() : base() {
		
		achievementData = new Dictionary<string,AchievementData>();
		achievementData.Add("level1",AchievementData.Level1);
		achievementData.Add("level2",AchievementData.Level2);
		achievementData.Add("level3",AchievementData.Level3);
		achievementData.Add("level4",AchievementData.Level4);
		achievementData.Add("level5",AchievementData.Level5);
		achievementData.Add("level6",AchievementData.Level6);
		achievementData.Add("level7",AchievementData.Level7);
		achievementData.Add("level8",AchievementData.Level8);
		achievementData.Add("level9",AchievementData.Level9);
		achievementData.Add("level10",AchievementData.Level10);
		achievementData.Add("level11",AchievementData.Level11);
		achievementData.Add("level12",AchievementData.Level12);
		achievementData.Add("level13",AchievementData.Level13);
		achievementData.Add("level14",AchievementData.Level14);
		achievementData.Add("level15",AchievementData.Level15);
		achievementData.Add("level16",AchievementData.Level16);
		achievementData.Add("level17",AchievementData.Level17);
		achievementData.Add("level18",AchievementData.Level18);
		achievementData.Add("level19",AchievementData.Level19);
		achievementData.Add("level20",AchievementData.Level20);
		achievementData.Add("level21",AchievementData.Level21);

		
	}
	
	
	public override void Awake() {
		Debug.Log("****************************************	SETTING UP ACHIEVEMENTS MODULE ****************************************");
		
		AGSClient.ServiceNotReadyEvent += onServiceFail;
		AGSClient.ServiceReadyEvent += onServiceReady;
		
		AGSProfilesClient.PlayerAliasReceivedEvent += onAuthenticationOK;
		AGSProfilesClient.PlayerAliasFailedEvent += onLogout;
		
		AGSLeaderboardsClient.SubmitScoreFailedEvent += onSubmitScoreFailed;
		AGSLeaderboardsClient.SubmitScoreSucceededEvent += onScoreSubmitSuccess;
		
		AGSLeaderboardsClient.RequestLeaderboardsSucceededEvent += log;
		
		AGSLeaderboardsClient.RequestLeaderboardsFailedEvent += onFail;
		
		AGSClient.Init(true, false, false);
		
		base.Awake();
		
		knownAchievements = new Dictionary<string,AGSAchievement>();
		waitingForReporting = new Dictionary<string, AGSAchievement>();
		
	}
	
	void onServiceFail(string _failMessage){
		Debug.Log("****SERVICE IS NOT READY "+ _failMessage);
	}
	void onServiceReady(){
		Debug.Log("*******SERVICE BECAME READY");
		// Invoke finds the method by its name string, so renaming requestProfile silently stops
		// the profile request; the result arrives through onAuthenticationOK or onLogout.
		Invoke("requestProfile",0.5f);
	}
	void requestProfile(){
		AGSProfilesClient.RequestLocalPlayerProfile();
	}
	
	public override void OnDestroy() {
		base.OnDestroy();
		
	}
	
	
	void onAuthenticationOK(AGSProfile _p) {
		Debug.Log ("AUTHENTICATION OK "+ _p.alias);
	}

	void onScoreSubmitSuccess(string message){
		Debug.Log ("SUBMIT SUCCESS "+ message);
	}
	void onSubmitScoreFailed(string msg,string msg2){
		Debug.Log ("SUBMIT SCORE FAILED "+ msg + "  "+msg2);
	}
	
	void onAchievementsLoadOK(List<AGSAchievement> _achievements) {
		// Both handlers are removed whichever one fires, so one achievements request is processed
		// at most once.
		AGSAchievementsClient.RequestAchievementsSucceededEvent -= onAchievementsLoadOK;
		AGSAchievementsClient.RequestAchievementsFailedEvent -= onAchievementsLoadFail;
		
		populateAchievements(_achievements);
	}
	
	void onAchievementsLoadFail(string _message) {
		AGSAchievementsClient.RequestAchievementsSucceededEvent -= onAchievementsLoadOK;
		AGSAchievementsClient.RequestAchievementsFailedEvent -= onAchievementsLoadFail;
		
		// A failed load is treated as an empty online list, so every achievement stays pending as
		// not completed.
		onAchievementsLoadOK(new List<AGSAchievement>());
	}
	
	/// <summary>
	/// Runs when the player alias cannot be fetched: it detaches every achievement handler and
	/// forgets all local achievement state, so nothing is reported until that state is rebuilt.
	/// </summary>
	void onLogout(string message) {
		Debug.Log ("PLAYER LOAD FAILED "+ message);
		
		AGSAchievementsClient.UpdateAchievementSucceededEvent -= onReportingOK;
		AGSAchievementsClient.UpdateAchievementFailedEvent -= onReportingFail;
		AGSAchievementsClient.RequestAchievementsSucceededEvent -= onAchievementsLoadOK;
		AGSAchievementsClient.RequestAchievementsFailedEvent -= onAchievementsLoadFail;
		
		knownAchievements.Clear();
		waitingForReporting.Clear();
		
	}
	
	
	public override void handleEvent(PEventObject thisEvent) {
		switch (thisEvent.m_event) {
			
			
		// Only the event's lastGameValue is submitted, always to the leaderboard id
		// default_leaderboard.
		case PEvent.NewScore:
			PostGamePEventObject p = (PostGamePEventObject)thisEvent;
			int historyScore = p.lastGameValue;
	
			long scoreValue = (long)historyScore;
			AGSLeaderboardsClient.SubmitScore("default_leaderboard", scoreValue);

			break;
			
		case PEvent.AchievementsScreenButtonPress:
			AGSAchievementsClient.ShowAchievementsOverlay();
			
			break;
			
		case PEvent.LeaderboardsScreenButtonPress:
			logLeaderBoards();
			
			break;
		}
	}
	
	void logLeaderBoards(){
		
		AGSLeaderboardsClient.RequestLeaderboards();
		
	}
	
	void onFail(string msg){
		if(msg == null){
			msg = "null";
		}
		Debug.Log ("failed "+ msg);
	}
	
	void log(List<AGSLeaderboard> boards){
		Debug.Log ("LEADERBOARDS");
		foreach(var b in boards){
			
			Debug.Log (b.ToString());
			
		}
		
	}
	
	/// <summary>
	/// Builds the pending set. Every id from achievementData first enters knownAchievements at zero
	/// progress, then each id the service already reports as completed is removed. Dictionary.Add
	/// throws on a key already present, so knownAchievements must be empty, as after onLogout,
	/// before this runs.
	/// </summary>
	void populateAchievements(List<AGSAchievement> _onlineAchievements) {
		
		
		foreach(var item in achievementData){
			var key = item.Key;
			var achiev = new AGSAchievement();
			achiev.id = key;
			achiev.progress = 0;
			achiev.pointValue = 0;
			knownAchievements.Add(key,achiev);
		}
		
		
		
		int count = _onlineAchievements.Count;
		for(int i=count-1; i>-1; i--) {
			AGSAchievement achievement = _onlineAchievements[i];
			
			if (achievement.isCompleted() && knownAchievements.ContainsKey(achievement.id)) {
				knownAchievements.Remove(achievement.id);
			}
			
		}
		
		string txt = string.Format("+++ Achievements: waiting {0}, already reported {1}, total {2}"
		                            , knownAchievements.Count, _onlineAchievements.Count, achievementData.Count);
		
	}
	
	/// <summary>
	/// Marks and reports every pending achievement the score reaches. For example, newScore 120000
	/// meets level1 to level4 (25,000 to 100,000) but not level5 (150,000). Those four get progress
	/// 100, join waitingForReporting and are each sent with progress 100, and one notification
	/// names the highest: Level 4: 100k done.
	/// </summary>
	void checkAllAgainstScore(int newScore){
		
		
		foreach(var pair in knownAchievements){
			
			var achievement = pair.Value;
			
			if (achievement.isCompleted()) continue;
			
			var data = this.achievementData[achievement.id];
			var score = data.scoreRequired;
			
			if (newScore >= score) {
				achievement.progress  = 100;
			}
			
			if (! achievement.isCompleted()) {
				continue;
			}
			
			// Dictionary.Add throws if the id is already waiting, so an id must leave
			// waitingForReporting through onReportingOK or onReportingFail before it can be added
			// again.
			waitingForReporting.Add(achievement.id,achievement);
			
		}
		
		
		if (waitingForReporting.Count > 0) {
			AGSAchievementsClient.UpdateAchievementSucceededEvent += onReportingOK;
			AGSAchievementsClient.UpdateAchievementFailedEvent += onReportingFail;
			
			
			foreach (var pair in waitingForReporting) {
				var achievement = pair.Value;
				AGSAchievementsClient.UpdateAchievementProgress(achievement.id, 100);
			}


			var keys = waitingForReporting.Keys;
			var keyList = new List<string>(keys);

			var dataList = new List<AchievementData>();
			for(int i=keyList.Count-1; i> -1; i--){

				dataList.Add( achievementData[keyList[i]]);

			}

			// Sorting ascending by scoreRequired and then reversing puts the highest threshold
			// first, so dataList[0] is the one named to the player; the list is not empty here
			// because waitingForReporting has at least one entry.
			Comparison<AchievementData> dc = achievementDataComparison;

			dataList.Sort(dc);

			dataList.Reverse();
			
			var highest = dataList[0];
			string name = highest.name;

			
			string final = string.Format("{0} done",name);

		
			// Queues a notification whose callback spawns the PostIt object once the text is
			// shown, then announces the completed achievement by name.
			Lantalin.dispatchEvent( new NotificationPEventObject(PEvent.SendNotification,final,true,rewardNotificationShownCallback));
			
			Lantalin.dispatchEvent(new MessagePEventObject(PEvent.CompletedAchievement,name));

		}
		
		
	}

	/// <summary>
	/// Orders by scoreRequired with explicit comparisons, returning -1, 1 or 0.
	/// </summary>
	static int achievementDataComparison(AchievementData _a,AchievementData _b){

		if(_a.scoreRequired<_b.scoreRequired){
			return -1;
		}else if(_a.scoreRequired>_b.scoreRequired){
			return 1;
		}
		return 0;
	}

	void rewardNotificationShownCallback(){
		
		T3D.instantiate("PostIt",null,null);
		
	}
	
	/// <summary>
	/// A confirmed id leaves both dictionaries, so later scores never check or report it again; ids
	/// that are not waiting are ignored.
	/// </summary>
	void onReportingOK(string _achievementIdentifier) {
		
		Debug.Log("+++ Achievement reporting OK: " + _achievementIdentifier);
		
		if (waitingForReporting.ContainsKey(_achievementIdentifier)) {
			waitingForReporting.Remove(_achievementIdentifier);
			knownAchievements.Remove(_achievementIdentifier);
		}
		
	}
	
	void onReportingFail(string _error, string _message) {
		Debug.Log("+++ Achievement reporting FAILED: " + _message + "  "+_error);
		
		// The failure callback's message string is used as the achievement id; the id leaves
		// waitingForReporting but stays in knownAchievements.
		string key = _message;
		
		if (waitingForReporting.ContainsKey(key)) {
			waitingForReporting.Remove(key);
		}
	}

	IEnumerator runOnNextFrame(Action _action){
		yield return null;
		_action();
	}
}
