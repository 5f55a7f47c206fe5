/*
 * Translates game events into GameAnalytics design and business events. Most cases send a fixed
 * event name. Score and coin results add their value under a per-weapon name, GameOver and
 * EnterGame read the saved RoundCount, and the store case maps a purchased item index to an
 * amount. The only state kept between events is the active buzz, set by ActivateBuzz and
 * DeActivateBuzz and reported when a round starts.
 */
using System;
using UnityEngine;

public class GameAnalyticsModule : AbstractModule
{
	private BuzzType activatedBuzz;

	public GameAnalyticsModule()
	{
	}
	
	override public void handleEvent(PEventObject thisEvent) 
	{
		switch(thisEvent.m_event) 
		{
		case PEvent.NewScore:
			PostGamePEventObject scorePostEvent = (PostGamePEventObject) thisEvent;
			int score = scorePostEvent.lastGameValue;
			string weapon = scorePostEvent.weaponName;
			// A null or empty weapon name is reported as GolfClub, so those results share that
			// weapon's event name.
			if(weapon == null || weapon == string.Empty)
				weapon = "GolfClub";
			
			// For example, weapon X with score 120 sends results:score per play:X with value 120.
			string scoreAction = "results:score per play:" + weapon;
			Debug.Log(scoreAction + " ==> " + score);
			GA.API.Design.NewEvent(scoreAction, score);
			
			break;
		case PEvent.NewCoins:
			PostGamePEventObject coinPostEvent = (PostGamePEventObject) thisEvent;
			int coins = coinPostEvent.lastGameValue;
			string coinWeapon = coinPostEvent.weaponName;
			if(coinWeapon == null || coinWeapon == string.Empty)
				coinWeapon = "GolfClub";
			
			string coinAction = "results:coins per play:" + coinWeapon;
			Debug.Log(coinAction + " ==> " + coins);
			
			GA.API.Design.NewEvent(coinAction, coins);
			break;
		case PEvent.NoCoins:
                GA.API.Design.NewEvent("Monetization: Add coins notification");
                break;
		case PEvent.OpenStoreKit:
                GA.API.Design.NewEvent("Monetization: Visited coin store");
                break;
		case PEvent.PurchasedStoreItem:
			IntPEventObject storePurchasePEvent = (IntPEventObject) thisEvent;
			// Item indexes 0 to 3 map to fixed amounts in USD; any other index sends nothing.
			switch(storePurchasePEvent.m_int)
			{
			case 0:
				GA.API.Business.NewEvent("Monetization: Bought coinpack 1", "USD", 199);
				break;
			case 1:
				GA.API.Business.NewEvent("Monetization: Bought coinpack 2", "USD", 999);
				break;
			case 2:
				GA.API.Business.NewEvent("Monetization: Bought coinpack 3", "USD", 2999);
				break;
			case 3:
				GA.API.Business.NewEvent("Monetization: Bought coin duobler", "USD", 199);
				break;
			}
			break;
		case PEvent.GameOver:
			int roundCount = SaveManager.loadValueInt("RoundCount");
			// Only saved round counts 1 to 5 are reported, and round 5 goes out under the
			// shop-unlock name; later rounds send nothing here.
			switch(roundCount)
			{
			case 1:
					GA.API.Design.NewEvent("Progress: Played game 1");
					break;
			case 2:
					GA.API.Design.NewEvent("Progress: Played game 2");
					break;
			case 3:
					GA.API.Design.NewEvent("Progress: Played game 3");
					break;
			case 4:
					GA.API.Design.NewEvent("Progress: Played game 4");
					break;
			case 5:
					GA.API.Design.NewEvent("Progress: Unlocked shop");
					break;
			}
			break;
		case PEvent.ActivateBuzz:
			BuzzPEventObject buzzEvent = (BuzzPEventObject) thisEvent;
			activatedBuzz = buzzEvent.buzzType;
			break;
		case PEvent.DeActivateBuzz:
			activatedBuzz = BuzzType.None;
			break;
		case PEvent.EnterGame:
            int passedRounds = SaveManager.loadValueInt("RoundCount");
            // Sent on every tenth saved round (10, 20, 30 and so on); zero is excluded because 0 %
            // 10 is also 0.
            if (passedRounds % 10 == 0 && passedRounds != 0)
            {
                GA.API.Design.NewEvent("RoundData: Played rounds", passedRounds);
			}
			// Reports the buzz from the last ActivateBuzz unless a DeActivateBuzz came after it.
			// The value carries over across rounds until one of those events changes it.
			switch(activatedBuzz) {
			case BuzzType.None:
					GA.API.Design.NewEvent("RoundData: Played Vanilla");
					break;
			case BuzzType.Nrg:
					GA.API.Design.NewEvent("RoundData: Played NRG+");
					break;
			case BuzzType.Xpl:
					GA.API.Design.NewEvent("RoundData: Played XPL+");
					break;
			case BuzzType.Lck:
					GA.API.Design.NewEvent("RoundData: Played LCK+");
					break;
			}
			break;
		case PEvent.OpenFriendEmail:
			GA.API.Design.NewEvent("Virality: Friend email composed");
			break;
		case PEvent.OpenMoreGames:
			GA.API.Design.NewEvent("Virality: Show more games pressed");
			break;
		case PEvent.OpenAppStore:
			GA.API.Design.NewEvent("Virality: Visited AppStore");
			break;
		case PEvent.OpenEmail:
			GA.API.Design.NewEvent("Virality: Opened feedback Email prompt");
			break;
		case PEvent.OpenTwitter:
			GA.API.Design.NewEvent("Virality: Opened Twitter dialog");
			break;
		case PEvent.GameCenterAuthenticated:
			// The saved flag is written before the event is sent, so the first-time event goes out
			// once per save data, not once per session.
			if(!SaveManager.loadValueBool("LastAuthVer")) 
			{
				SaveManager.saveValue("LastAuthVer",true);
				GA.API.Design.NewEvent("Virality: Game Center Authenticated first time");
			}
			break;
		case PEvent.AchievementsButtonPress:
			GA.API.Design.NewEvent("Virality: Game Center Achievements visited");
			break;
		case PEvent.LeaderboardsButtonPress:
			GA.API.Design.NewEvent("Virality: Game Center Leaderboards visited");
			break;
		}
	}
}
