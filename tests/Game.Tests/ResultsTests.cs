/*
 * Checks the end of a round: the score rolls into the menu's panels with a fanfare chosen by
 * whether the high score was beaten, a rank-up reward text comes and goes, and the coin man comes
 * after the third round. Tests play rounds through Play, capture what the game prints, and read
 * the screen report and saved values.
 */
using UnityEngine;
using Xunit;

public class ResultsTests
{
	[Fact]
	public void aNewHighScoreRollsInAndSlamsIntoTheHighScoreWithItsFanfare()
	{
		string printed = GameRun.output(delegate
		{
			Play.round("HighScore", 100);
			// Breaking the first door scores 500, well above the saved high score of 100.
			Play.smash(Play.door());
			// Frames run one at a time until the round has handed over to the menu. After 1.5 s
			// more, the left panel still holds the old 100.
			while(Lantalin.instance.state != LantalinState.Menu)
				EngineLoop.frame();
			EngineLoop.run(1.5f);
			Assert.Contains("text \"100\" at 171 306", GameRun.screen());
			// Six more seconds let the score count up, with the ScoreCount sound, and land as the
			// new high score with FanfareHighScore.
			EngineLoop.run(6f);
		});
		Assert.Contains("play ScoreCount ", printed);
		Assert.Contains("play FanfareHighScore", printed);
		Assert.Contains("text \"500\" at 171 306", GameRun.screen());
		Assert.Contains("text \"500\" at 789 306", GameRun.screen());
		Assert.Equal(500, SaveManager.loadValueInt("HighScore"));
		Assert.NotNull(GameObject.Find("PostIt"));
		GameRun.noExceptions();
	}

	[Fact]
	public void aScoreBelowTheHighScoreGetsTheBasicFanfareAndKeepsTheHighScore()
	{
		string printed = GameRun.output(delegate
		{
			Play.round("HighScore", 1000);
			Play.smash(Play.door());
			// 68 s covers the countdown-free 60 s of the round, its end and the menu. Because 500
			// stays under 1000, only LastScore changes.
			EngineLoop.run(68f);
		});
		Assert.Contains("play FanfareBasic", printed);
		Assert.DoesNotContain("play FanfareHighScore", printed);
		Assert.Equal(1000, SaveManager.loadValueInt("HighScore"));
		Assert.Equal(500, SaveManager.loadValueInt("LastScore"));
		GameRun.noExceptions();
	}

	[Fact]
	public void aRankUpsRewardTextLeavesWithTheMenu()
	{
		GameRun.launch("RoundCount", 1, "TutorialsRewarder", 1, "allTimeScoreTotal", 500000);
		EngineLoop.run(5f);
		// The rank module is added by hand and fed the menu events directly, so no round is needed
		// to reach the rank-up that the 500000 total gives.
		RankModule rank = Lantalin.gameObjectInstance.AddComponent<RankModule>();
		rank.handleEvent(new PEventObject(PEvent.EnterMenu));
		rank.handleEvent(new PEventObject(PEvent.Fanfare));
		EngineLoop.run(1f);
		Assert.Contains("100 coins\\nawarded", Play.texts());

		rank.handleEvent(new PEventObject(PEvent.ExitMenu));
		EngineLoop.run(1f);
		Assert.DoesNotContain("100 coins\\nawarded", Play.texts());
		GameRun.noExceptions();
	}

	[Fact]
	public void theCoinManComesEveryThirdRoundAndHisAdPaysTwentyFiveCoins()
	{
		Play.round();
		// Play.round starts from RoundCount 2, so entering the round makes it 3, the round after
		// which the coin man comes.
		Assert.Equal(3, SaveManager.loadValueInt("RoundCount"));
		EngineLoop.run(64f);
		Assert.Equal(LantalinState.Menu, Lantalin.instance.state);
		Assert.Contains("3D button T3DEventButton CoinManClippy at ", GameRun.screen());

		string printed = GameRun.output(delegate
		{
			// Tapping him shows an interstitial and pays 25 coins into a save that had none.
			GameRun.tap("CoinManClippy");
			EngineLoop.run(2f);
		});
		Assert.Contains("Chartboost: interstitial shown", printed);
		Assert.Contains("THANKS!\\n$25 BONUS", Play.texts());
		Assert.Equal(25, SaveManager.loadValueInt("Coins"));
		GameRun.noExceptions();
	}
}
