/*
 * Checks the rounds themselves: the tutorial room and its reward, the 60 s timer and the end of a
 * round, rooms opening one behind another with their multipliers, coins and power-ups, and the
 * pause menu. It also covers edge cases of leaving a round. Three helpers play the common paths:
 * tutorial from a first launch, and quit and restart through the pause menu. Each helper taps
 * buttons found by their class on the screen report. Saved counts are read straight from
 * PlayerPrefs, the store GameRun.launch writes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
	/// <summary>
	/// A first launch through the tutorial room: the player breaks its door.
	/// </summary>
	static void tutorial()
	{
		// A launch with nothing saved leads into the tutorial room, and RoundCount stays 0 until
		// its door breaks.
		GameRun.launch();
		EngineLoop.run(7f);
		Assert.Contains("ControllerButton", GameRun.screen());
		Assert.Equal(0, PlayerPrefs.GetInt("RoundCount"));
		Play.smash(Play.door());
	}

	/// <summary>
	/// The pause button, then the pause menu's quit button.
	/// </summary>
	static void quit()
	{
		// The pause button is a toggle. Play.buttons sorts left to right, so the quit button is
		// the last T2DStateButton on the pause menu.
		GameRun.tap("T2DToggleButton");
		EngineLoop.run(1f);
		Play.tap(Play.buttons("T2DStateButton").Last());
		EngineLoop.run(2f);
		Assert.Equal(LantalinState.Menu, Lantalin.instance.state);
	}

	/// <summary>
	/// The pause button, then the pause menu's restart button, through the next round's countdown.
	/// </summary>
	static void restart()
	{
		GameRun.tap("T2DToggleButton");
		EngineLoop.run(1f);
		// The restart button is the first, leftmost T2DStateButton.
		Play.tap(Play.buttons("T2DStateButton").First());
		EngineLoop.run(5f);
	}

	[Fact]
	public void theTutorialDoorStartsTheFirstTimedRoundAndTheRewardComesInTheMenu()
	{
		tutorial();
		// Breaking the tutorial door counts the first round.
		Assert.Equal(1, PlayerPrefs.GetInt("RoundCount"));

		EngineLoop.run(4f);
		Assert.Contains("Room 1", Play.texts());
		Assert.Equal("1:00", Play.timer());
		EngineLoop.run(2f);
		// The timed round starts at a full minute once its countdown ends.
		Assert.Equal("0:58", Play.timer());

		quit();
		EngineLoop.run(2f);
		// The 250-coin tutorial reward comes in the menu after quitting the round.
		Assert.Contains("Tutorial done\\n$250 bonus", Play.texts());
		Assert.Equal(250, PlayerPrefs.GetInt("Coins"));
		GameRun.noExceptions();
	}

	[Fact]
	public void theTutorialRewardComesInTheNextMenuWhenTheProgramQuitInTheRoundAndNeverAgain()
	{
		tutorial();
		EngineLoop.run(10f);
		// The program quits 10 s into the first timed round, long before it ends.
		EngineLoop.quit();

		GameRun.relaunch();
		EngineLoop.run(7f);
		// The reward still comes in the next launch's menu, and a third launch pays nothing more.
		Assert.Contains("Tutorial done\\n$250 bonus", Play.texts());
		Assert.Equal(250, PlayerPrefs.GetInt("Coins"));

		EngineLoop.quit();
		GameRun.relaunch();
		EngineLoop.run(7f);
		Assert.DoesNotContain("Tutorial done\\n$250 bonus", Play.texts());
		Assert.Equal(250, PlayerPrefs.GetInt("Coins"));
		GameRun.noExceptions();
	}

	[Fact]
	public void onlyTheTutorialDoorEndsTheTutorial()
	{
		tutorial();
		EngineLoop.run(8f);
		string time = Play.timer();

		// Breaking a later door neither counts another round nor resets the clock to 1:00.
		Play.smash(Play.door());
		Assert.Equal(1, PlayerPrefs.GetInt("RoundCount"));
		Assert.Contains("Room 2", Play.texts());
		Assert.NotEqual("1:00", Play.timer());
		Assert.NotEqual(time, Play.timer());
		GameRun.noExceptions();
	}

	[Fact]
	public void aTimedRoundFromTheShopLastsSixtySecondsThenTheMenuShows()
	{
		GameRun.launch("RoundCount", 2, "TutorialsRewarder", 1);
		EngineLoop.run(5f);
		// From the menu, the disc button opens the shop, and its state button starts a timed
		// round.
		GameRun.tap("T2DDiscButton");
		EngineLoop.run(2f);
		GameRun.tap("T2DStateButton");

		EngineLoop.run(2.5f);
		Assert.Contains("MAKE HIGHSCORE", Play.texts());
		EngineLoop.run(2f);
		Assert.Contains("T2DToggleButton", GameRun.screen());
		Assert.Equal("1:00", Play.timer());
		// Starting this round raised RoundCount from 2 to 3.
		Assert.Equal(3, PlayerPrefs.GetInt("RoundCount"));

		EngineLoop.run(59f);
		// After 59 s the timer reads 0:01 with no end notice. One more second brings TIME IS UP,
		// and 2 s later the menu.
		Assert.Equal("0:01", Play.timer());
		Assert.DoesNotContain("TIME IS UP", Play.texts());
		EngineLoop.run(1f);
		Assert.Contains("TIME IS UP", Play.texts());
		EngineLoop.run(2f);
		Assert.Equal(LantalinState.Menu, Lantalin.instance.state);
		GameRun.noExceptions();
	}

	[Fact]
	public void aRoundWhoseTimeScaleStoodAtZeroStillEndsInTime()
	{
		Play.round();
		// The time scale stands at zero for one second. The round must still reach the menu 62 s
		// after the scale is back at 1.
		Time.timeScale = 0f;
		EngineLoop.run(1f);
		Time.timeScale = 1f;

		EngineLoop.run(62f);
		Assert.Equal(LantalinState.Menu, Lantalin.instance.state);
		GameRun.noExceptions();
	}

	[Fact]
	public void breakingTheDoorOpensTheNextRoomWithItsMultiplierAndACoin()
	{
		Play.round();
		Room first = Play.room();
		// The first room holds no coin.
		Assert.Empty(Object.FindObjectsOfType(typeof(CollectableCoin)));

		Play.smash(Play.door());
		Assert.NotEqual(first, Play.room());
		Assert.Equal(2, Play.room().roomNumber);
		// Entering room 2 hides the first room's HighWall, fills the new room with desks, shows
		// its 1.1x multiplier and drops exactly one coin.
		Assert.False(first.transform.Find("HighWall").gameObject.active);
		Assert.True(Play.props("ob_desk").Count > 0);
		Assert.Contains("Room 2", Play.texts());
		Assert.Contains("1.1x", Play.texts());
		Assert.Single(Object.FindObjectsOfType(typeof(CollectableCoin)));
		GameRun.noExceptions();
	}

	[Fact]
	public void aRoomLoaderOfOneToTwoItemsSometimesActivatesBoth()
	{
		GameRun.launch();
		int bothActivated = 0;
		for(int i = 0; i < 30; i++)
		{
			// Each pass builds an inactive loader over two placeholders and asks for one to two
			// items before activating it.
			GameObject loader = new GameObject("Loader");
			loader.SetActive(false);
			PrefabTransform[] items = { new GameObject("A").AddComponent<PrefabTransform>(), new GameObject("B").AddComponent<PrefabTransform>() };
			RandomizedPrefabLoader randomized = loader.AddComponent<RandomizedPrefabLoader>();
			randomized.setPrefabTransformArray(items);
			randomized.setItemCounts(1, 2);
			loader.SetActive(true);
			randomized.activateAllLoaded();
			EngineLoop.run(0.5f);
			// An activated item's placeholder goes once it has loaded.
			if(items.All(item => item == null))
				bothActivated++;
		}
		// At least one of the 30 passes must have activated both placeholders.
		Assert.True(bothActivated > 0);
		GameRun.noExceptions();
	}

	[Fact]
	public void coinsPickedUpInARoundAreBankedWhenTheTimeIsUp()
	{
		Play.round("Coins", 100);
		Play.smash(Play.door());
		Play.character().transform.position = ((CollectableCoin)Object.FindObjectOfType(typeof(CollectableCoin))).transform.position;
		EngineLoop.run(0.5f);
		// The door's coin adds $10 to the round's display but not yet to the saved 100.
		Assert.Contains("$10", Play.texts());
		Assert.Equal(100, PlayerPrefs.GetInt("Coins"));

		EngineLoop.run(60f);
		Assert.Equal(LantalinState.Menu, Lantalin.instance.state);
		// When the time is up the 10 coins are banked, so Coins becomes 110 and both TotalCoins
		// and LastCoins become 10.
		Assert.Equal(110, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(10, PlayerPrefs.GetInt("TotalCoins"));
		Assert.Equal(10, PlayerPrefs.GetInt("LastCoins"));
		GameRun.noExceptions();
	}

	[Fact]
	public void thePauseMenuStopsTheTimerTogglesTheAudioResumesAndRestarts()
	{
		Play.round();
		GameRun.tap("T2DToggleButton");
		string time = Play.timer();
		EngineLoop.run(2f);
		// The first tap pauses the round, and 2 s later the timer has not moved.
		Assert.Equal(time, Play.timer());

		// The pause button gives way to resume, restart, quit and the audio toggle.
		GameRun.tap("T2DToggleButton");
		// The first T2DToggleButton on the report is now the audio toggle. One tap mutes, and the
		// next unmutes.
		Assert.Equal(1, PlayerPrefs.GetInt("AudioMute"));
		GameRun.tap("T2DToggleButton");
		Assert.Equal(0, PlayerPrefs.GetInt("AudioMute"));

		// The event button resumes the round, so the timer runs again.
		GameRun.tap("T2DEventButton");
		EngineLoop.run(2f);
		Assert.NotEqual(time, Play.timer());

		restart();
		Assert.Equal(LantalinState.Game, Lantalin.instance.state);
		// A restart is a new round, so RoundCount goes from 3 to 4 and the timer is back at 1:00.
		Assert.Equal(4, PlayerPrefs.GetInt("RoundCount"));
		Assert.Equal("1:00", Play.timer());
		GameRun.noExceptions();
	}

	[Fact]
	public void aRoundRestartedFromThePauseMenuScoresAtTheFirstRoomsMultiplierAgain()
	{
		Play.round();
		Play.smash(Play.door());
		Assert.Contains("1.1x", Play.texts());

		restart();
		Play.smash(Play.props("ob_filecabinet")[0]);
		EngineLoop.run(0.5f);
		// After the restart, a file cabinet scores 150 at the first room's rate, not 165 at room
		// 2's 1.1x.
		Assert.Equal("150", Play.score());
		GameRun.noExceptions();
	}

	[Fact]
	public void aRoundLeftInTheFirstSecondOfItsCountdownLeavesWithoutAnError()
	{
		GameRun.launch("RoundCount", 2, "TutorialsRewarder", 1);
		EngineLoop.run(5f);
		Lantalin.instance.changeStateTo(LantalinState.Game);
		EngineLoop.run(1f);
		// The menu is asked for 1 s into the 4.5 s countdown.
		Lantalin.instance.changeStateTo(LantalinState.Menu);
		EngineLoop.run(1f);
		Assert.Equal(LantalinState.Menu, Lantalin.instance.state);
		GameRun.noExceptions();
	}

	[Fact]
	public void aResumeRightAfterAPauseShowsTheRoomMultiplierAgain()
	{
		Play.round();
		Play.smash(Play.door());
		Lantalin.dispatchEvent(new PEventObject(PEvent.Pause));
		EngineLoop.frame();
		// Pause and resume one frame apart must still leave room 2's 1.1x on the screen.
		Lantalin.dispatchEvent(new PEventObject(PEvent.Resume));
		EngineLoop.run(1f);
		Assert.Contains("1.1x", Play.texts());
		GameRun.noExceptions();
	}

	[Fact]
	public void aRoundLeftWhileAPowerUpsSlowdownSpeedsUpAgainStepsPhysicsAtTheUsualRate()
	{
		Play.round();
		PowerUpEffectModule effect = Lantalin.gameObjectInstance.AddComponent<PowerUpEffectModule>();
		float usual = Time.fixedDeltaTime;
		effect.handleEvent(new BoolPEventObject(PEvent.ActivatePoweUp, true));
		// The module is added by hand and sent an activation. Frames run, at most 60, until its
		// slowdown lengthens the fixed step.
		for(int i = 0; i < 60 && Time.fixedDeltaTime == usual; i++)
			EngineLoop.frame();
		Assert.True(Time.fixedDeltaTime > usual);

		// Handling ExitGame must restore a time scale of 1 and the usual fixed step at once, with
		// no frame in between.
		effect.handleEvent(new PEventObject(PEvent.ExitGame));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(usual, Time.fixedDeltaTime);
	}

	[Fact]
	public void quittingFromThePauseMenuBanksNoCoins()
	{
		Play.round("Coins", 100);
		// A coin dropped at the character shows $10 in the round.
		Play.pickUp("Coin");
		EngineLoop.run(0.5f);
		Assert.Contains("$10", Play.texts());

		// Leaving through the pause menu's quit banks nothing, so Coins stays 100 and both totals
		// stay 0.
		quit();
		Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(0, PlayerPrefs.GetInt("TotalCoins"));
		Assert.Equal(0, PlayerPrefs.GetInt("LastCoins"));
		GameRun.noExceptions();
	}

	[Fact]
	public void everyThirdRoomHoldsAPowerUpAndRoomsThreeBehindAreRemoved()
	{
		Play.round();
		Room first = Play.room();
		// Room 1 holds no power-up.
		Assert.Empty(Object.FindObjectsOfType(typeof(PowerUpItem)));

		// Entering room 2 builds room 3 behind its door, with a power-up at its spawner.
		Play.smash(Play.door());
		Room third = Object.FindObjectsOfType(typeof(Room)).Cast<Room>().Single(r => r.roomNumber == 3);
		PowerUpItem powerUp = (PowerUpItem)Object.FindObjectOfType(typeof(PowerUpItem));
		Assert.Equal(third.GetComponentInChildren<PowerupSpawner>().transform.position, powerUp.transform.position);

		// Entering room 3 drops one coin and leaves a wreck in room 1.
		Play.smash(Play.door());
		Assert.Single(Object.FindObjectsOfType(typeof(CollectableCoin)));
		Assert.NotNull(first.transform.Find("--Wreck(Clone)"));

		// Entering room 4, three rooms on from the first, removes room 1 within a second.
		Play.smash(Play.door());
		EngineLoop.run(1f);
		Assert.True(first == null);
		GameRun.noExceptions();
	}
}
