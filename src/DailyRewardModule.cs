/*
 * Grants one coin reward per calendar day and keeps a streak of consecutive days in "DaysInARow".
 * On start and on every resume, checkPlayerReturnTime compares the current time with the saved
 * "NextRewardTime". It resets the streak if the last play was too long ago and marks a reward as
 * due. The due reward is paid when the menu is entered, or at once if the player resumes while in
 * the menu. Times are stored as "u"-format strings.
 */
using System;
using System.Globalization;
using UnityEngine;

public class DailyRewardModule : AbstractModule
{	
	/// <summary>
	/// Set when a new day has been reached, and cleared once the reward is paid, so each due reward
	/// is paid a single time.
	/// </summary>
	private bool shouldClaimReward;
	
	public void Start()
	{
		checkPlayerReturnTime();
	}
	
	public override void handleEvent(PEventObject thisEvent)
	{
		switch(thisEvent.m_event)
		{
		case PEvent.EnterMenu:
		{
			rewardPlayerReturn();
			break;
		}
		}
	}
	
	public void OnApplicationPause(bool lostFocus)
	{
		// Runs only on resume (false), not when the app loses focus.
		if (!lostFocus) {
			checkPlayerReturnTime();
			
			if (Lantalin.instance.state == LantalinState.Menu) {
				rewardPlayerReturn();
			}
		} 
	}
	
	private void saveLastPlayTime()
	{
		var now = DateTime.Now;
		string nowString = now.ToString("u", CultureInfo.InvariantCulture);
		SaveManager.saveValue("LastRewardTime", nowString, false);
	}
	
	private void returnComboExpiryCheck(DateTime _localNow)
	{
		var lastPlayTimeString = SaveManager.loadValueString("LastRewardTime");
		DateTime lastPlayTime;
		var parsed = DateTime.TryParseExact(lastPlayTimeString, "u", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out lastPlayTime);
		if (parsed) {
			var voidingDay = getReturnComboVoidingDay(lastPlayTime);
			// The streak resets only after the whole next calendar day has passed.
			if (_localNow > voidingDay) {
				SaveManager.saveValue("DaysInARow", 0);
			}
		}
	}
	
	private DateTime getReturnComboVoidingDay(DateTime lastPlayTime)
	{
		// Example: a last play on Monday at 22:00 gives Wednesday 00:00. A return on Tuesday keeps
		// the streak; a return at 00:01 on Wednesday resets it.
		var rightAfterReturnComboResetWindow = lastPlayTime.AddDays(2);
		return new DateTime(rightAfterReturnComboResetWindow.Year, rightAfterReturnComboResetWindow.Month, rightAfterReturnComboResetWindow.Day, 0, 0, 0, 0);
	}

	private void checkPlayerReturnTime()
	{
		Lantalin.dispatchEvent(new PEventObject(PEvent.ReturnedToGame));
		
		var now = DateTime.Now;
		DateTime nextRewardableTime;
		
		var nextRewardableTimeString = SaveManager.loadValueString("NextRewardTime");
		var tryParsed = DateTime.TryParseExact(nextRewardableTimeString, "u", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out nextRewardableTime);
		
		// On the very first run nothing parses, so only tomorrow's midnight is stored and no
		// reward or streak step happens.
		if (!tryParsed) {
			saveNextRewardableTime(now);
			return;
		}
		
		returnComboExpiryCheck(now);
		
		// Rewarding moves the next rewardable time to the following midnight. Several returns on
		// the same day therefore add to the streak only once.
		if (now >= nextRewardableTime) {
			SaveManager.addToValue("DaysInARow", 1);
			shouldClaimReward = true;
		 	saveNextRewardableTime(now);
		}
		
		saveLastPlayTime();
	}
	
	private void rewardPlayerReturn()
	{
		var roundCount = SaveManager.loadValueInt("RoundCount");
		// Players who have not finished a round yet keep the reward pending.
		if (roundCount < 1) {
			return;
		}
		
		if (!shouldClaimReward) {
			return;
		}
		
		shouldClaimReward = false;
		
		var potentialReward = ArrayTools.getRandomFromArray(Constants.DAILY_REWARD_AMOUNTS);
		
		// On Fridays the fixed amount replaces the random pick.
		if (DateTime.Now.DayOfWeek == DayOfWeek.Friday) {
			potentialReward = Constants.FRIDAY_REWARD_AMOUNT;
			Lantalin.dispatchEvent(new MessagePEventObject(PEvent.SendNotification, "Friday Party!\n$" + potentialReward));
		} else {
			Lantalin.dispatchEvent(new MessagePEventObject(PEvent.SendNotification, "Daily Reward\n$" + potentialReward));
		}
		Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, potentialReward, false, false));
		T3D.instantiate("CoinRain");
	}
	
	
	private static void saveNextRewardableTime(DateTime _now)
	{
		var nextRewardable = getNextRewardableDate(_now);
		string nextRewardableString = nextRewardable.ToString("u", CultureInfo.InvariantCulture);
		SaveManager.saveValue("NextRewardTime", nextRewardableString, false);
	}
	
	private static DateTime getNextRewardableDate(DateTime _now)
	{
		// The midnight that starts the next day: Tuesday at 15:00 gives Wednesday at 00:00.
		return new DateTime(_now.AddDays(1).Year, _now.AddDays(1).Month, _now.AddDays(1).Day, 0, 0, 0, 0);
	}
}
