/*
 * Checks the game's ties to outside services through what it prints: music for each screen and the
 * saved mute, analytics events for a round, when saved values reach storage, and player images
 * loaded from disk. startRound goes from the menu through the shop to a running round.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	/// <summary>
	/// From the menu through the shop's go button to the round's control.
	/// </summary>
	static void startRound()
	{
		GameRun.tap("T2DDiscButton");
		EngineLoop.run(4.5f);
		GameRun.tap("T2DStateButton");
		// Six seconds covers the round's countdown.
		EngineLoop.run(6f);
	}

	[Fact]
	public void eachScreenHasItsMusicAndAMuteFromThePauseMenuSurvivesARestart()
	{
		string printed = GameRun.output(delegate
		{
			GameRun.toMenu();
			startRound();
		});
		Assert.Contains("play MenuMusic (Music, volume 1)", printed);
		Assert.Contains("play GameMusic (Music, volume 1)", printed);

		GameRun.tap("T2DToggleButton");
		EngineLoop.run(1f);
		// A tap at this point of the pause menu mutes the audio, as the saved AudioMute then
		// shows.
		GameRun.tap(480, 132);
		EngineLoop.run(1f);
		Assert.True(SaveManager.loadValueBool("AudioMute"));

		EngineLoop.quit();
		printed = GameRun.output(delegate
		{
			GameRun.relaunch();
			EngineLoop.run(5f);
		});
		// After the relaunch the menu music plays at volume 0, because the mute was kept.
		Assert.Contains("play MenuMusic (Music, volume 0)", printed);
		GameRun.noExceptions();
	}

	[Fact]
	public void aRoundReportsItsProgressToAnalytics()
	{
		GameRun.toMenu();
		string printed = GameRun.output(delegate
		{
			startRound();
			EngineLoop.run(70f);
		});
		Assert.Equal(LantalinState.Menu, Lantalin.instance.state);
		Assert.Contains("GameAnalytics design event: RoundData: Played Vanilla", printed);
		Assert.Contains("GameAnalytics design event: Progress: Played game 2", printed);
		GameRun.noExceptions();
	}

	[Fact]
	public void savedValuesSurviveARestartOnceSynchronizedOnAStateChangeOrInTheBackground()
	{
		GameRun.toMenu(700);
		SaveManager.saveValue("HighScore", 900);
		GameRun.relaunch();
		EngineLoop.run(5f);
		Assert.Equal(LantalinState.Menu, Lantalin.instance.state);
		Assert.Equal(700, SaveManager.loadValueInt("Coins"));
		// The coins, written before the menu's state change, survive the relaunch. The high score,
		// saved afterwards with no later change or background, is lost and reads 0.
		Assert.Equal(0, SaveManager.loadValueInt("HighScore"));

		SaveManager.saveValue("HighScore", 900);
		// Going to the background stores the value, so the next relaunch reads 900.
		EngineLoop.pause(true);
		GameRun.relaunch();
		Assert.Equal(900, SaveManager.loadValueInt("HighScore"));
		GameRun.noExceptions();
	}

	[Fact]
	public void aPlayerImageOnDiskStaysThereAndShowsOnTheObjectThatLoadsIt()
	{
		GameRun.toMenu();
		string image = Path.Combine(Application.persistentDataPath, "friend1.png");
		// An empty file named friend1 is enough for the loader, which names the texture after it
		// and leaves the file on disk.
		File.WriteAllBytes(image, new byte[0]);
		GameObject avatar = new GameObject("Avatar");
		avatar.AddComponent<MeshRenderer>();
		avatar.AddComponent<GameCenterImageLoader>().loadToObjectsMaterial("friend1");
		EngineLoop.frame();
		Assert.Equal("friend1", avatar.renderer.material.mainTexture.name);
		Assert.True(File.Exists(image));
		GameRun.noExceptions();
	}
}
