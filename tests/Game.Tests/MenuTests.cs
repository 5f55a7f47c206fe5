/*
 * Checks the menu that a saved game reaches after its splash: the score panels, the daily reward
 * and its run of days, the queue of notifications and the start-up ad. Each test starts a fresh
 * game from saved values through GameRun, advances the engine loop by simulated seconds, and reads
 * the screen report, the saved values or what the game prints. Every test ends by asserting that
 * the engine loop caught no exceptions.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void menuShowsTheHighScoreLeftAndLoopsTheLastScoreAndCoinsRight()
	{
		// These are the same saved values GameRun.toMenu uses to reach the menu after the 5 s
		// splash, plus the scores and coins the two panels show.
		GameRun.launch("RoundCount", 2, "TutorialsRewarder", 1, "HighScore", 1234, "LastScore", 500, "LastCoins", 77);
		EngineLoop.run(5f);
		string menu = GameRun.screen();
		Assert.Contains("state Menu", menu);
		Assert.Contains("text \"1234\" at 171 306", menu);
		// The right panel first shows the last score; 3 s later, at the same position, it shows
		// the last coins with a dollar sign.
		Assert.Contains("text \"500\" at 789 306", menu);

		EngineLoop.run(3f);
		Assert.Contains("text \"$77\" at 789 306", GameRun.screen());
		GameRun.noExceptions();
	}

	[Fact]
	public void dailyRewardComesOnceADayInTheMenuWithItsCoins()
	{
		// Both reward times lie in the past, so the first menu is due a reward.
		GameRun.launch("RoundCount", 1, "TutorialsRewarder", 1, "NextRewardTime", "2020-01-01 00:00:00Z", "LastRewardTime", "2020-01-01 00:00:00Z");
		EngineLoop.run(6f);
		int coins = SaveManager.loadValueInt("Coins");
		Assert.True(coins > 0);
		// The expected notice depends on today's weekday, because a Friday pays a fixed 1500. The
		// screen report writes the line break as a backslash followed by n.
		string notice = System.DateTime.Now.DayOfWeek == System.DayOfWeek.Friday ? "Friday Party!\\n$1500" : "Daily Reward\\n$" + coins;
		Assert.Contains("text \"" + notice + "\"", GameRun.screen());
		// A first reward, with no DaysInARow saved, starts the run at 1.
		Assert.Equal(1, SaveManager.loadValueInt("DaysInARow"));

		// The next reward time is now tomorrow: a return today gives nothing.
		EngineLoop.quit();
		GameRun.relaunch();
		EngineLoop.run(6f);
		Assert.Equal(coins, SaveManager.loadValueInt("Coins"));

		// Back from the background after the next reward time, the reward comes without a launch.
		EngineLoop.pause(true);
		SaveManager.saveValue("NextRewardTime", "2020-01-01 00:00:00Z");
		EngineLoop.pause(false);
		EngineLoop.run(1f);
		Assert.True(SaveManager.loadValueInt("Coins") > coins);
		Assert.Equal(2, SaveManager.loadValueInt("DaysInARow"));
		GameRun.noExceptions();
	}

	[Fact]
	public void theDaysInARowGrowOnTheNextDayAndStartAgainAfterAMissedDay()
	{
		string yesterday = System.DateTime.Now.AddDays(-1).ToString("u");
		// The "u" format gives the same sortable form, ending in Z, as the reward times above. A
		// reward due yesterday continues the run, so 5 becomes 6 after the single frame that
		// launch runs.
		GameRun.launch("RoundCount", 1, "TutorialsRewarder", 1, "DaysInARow", 5, "NextRewardTime", yesterday, "LastRewardTime", yesterday);
		Assert.Equal(6, SaveManager.loadValueInt("DaysInARow"));

		string longAgo = System.DateTime.Now.AddDays(-3).ToString("u");
		// Three days back means a day was missed, so the run starts again at 1 instead of 6.
		GameRun.launch("RoundCount", 1, "TutorialsRewarder", 1, "DaysInARow", 5, "NextRewardTime", longAgo, "LastRewardTime", longAgo);
		Assert.Equal(1, SaveManager.loadValueInt("DaysInARow"));
		GameRun.noExceptions();
	}

	[Fact]
	public void notificationsShowOneAtATimeAndTheirCallbackPays()
	{
		GameRun.toMenu();
		int paid = 0;
		// The first notification carries a callback that counts each payment; the plain message is
		// queued right behind it.
		Lantalin.dispatchEvent(new NotificationPEventObject(PEvent.SendNotification, "FIRST", false, delegate { paid++; }));
		Lantalin.dispatchEvent(new MessagePEventObject(PEvent.SendNotification, "SECOND"));
		// After 1.5 s only the first shows and its callback has run once.
		EngineLoop.run(1.5f);
		Assert.Contains("\"FIRST\"", GameRun.screen());
		Assert.DoesNotContain("\"SECOND\"", GameRun.screen());
		Assert.Equal(1, paid);

		// Four seconds later the first has gone and the second shows, and the callback has not run
		// again.
		EngineLoop.run(4f);
		Assert.Contains("\"SECOND\"", GameRun.screen());
		Assert.DoesNotContain("\"FIRST\"", GameRun.screen());
		Assert.Equal(1, paid);
		GameRun.noExceptions();
	}

	[Fact]
	public void aScreenshottableNotificationTakesNoScreenshotOnADeviceThatCannotTweet()
	{
		GameRun.toMenu();
		string printed = GameRun.output(delegate
		{
			// The true flag marks the notification as one that could be screenshotted. It still
			// shows, but no camera shutter is printed.
			Lantalin.dispatchEvent(new NotificationPEventObject(PEvent.SendNotification, "HIGH SCORE", true));
			EngineLoop.run(3f);
		});
		Assert.Contains("\"HIGH SCORE\"", GameRun.screen());
		Assert.DoesNotContain("CameraShutter", printed);
		GameRun.noExceptions();
	}

	[Fact]
	public void theStartUpAdShowsFromTheSecondLaunchOnly()
	{
		string first = GameRun.output(delegate
		{
			// A first launch with nothing saved prints no interstitial.
			GameRun.launch();
			EngineLoop.run(3f);
		});
		Assert.DoesNotContain("interstitial shown", first);

		// Quitting and relaunching on the saved values makes a second launch, which shows the ad
		// at BootUp.
		EngineLoop.quit();
		string second = GameRun.output(delegate
		{
			GameRun.relaunch();
			EngineLoop.run(3f);
		});
		Assert.Contains("interstitial shown at BootUp", second);
		GameRun.noExceptions();
	}
}
