/*
 * Checks where a launch leads: a first launch passes the splash into the tutorial round, and a
 * later one reaches the menu with its disc button.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void firstLaunchShowsTheSplashThenStartsTheTutorialRound()
	{
		GameRun.launch();
		EngineLoop.run(1f);
		Assert.Equal(LantalinState.Splash, Lantalin.instance.state);

		EngineLoop.run(3f);
		Assert.Equal(LantalinState.Game, Lantalin.instance.state);
		Assert.Contains("TutorialLoader01", GameObject.FindObjectOfType(typeof(Room)).name);
		GameRun.noExceptions();
	}

	[Fact]
	public void laterLaunchGoesFromTheSplashToTheMenu()
	{
		GameRun.toMenu();
		Assert.Contains("T2DDiscButton", GameRun.screen());
		GameRun.noExceptions();
	}
}
