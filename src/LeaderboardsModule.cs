/*
 * Shows the player's high score on the menu and, after a new high score, replays it with a slam-in
 * and a sticker. NewHighScore sets hiscore, which keeps lastShownHighscore at the old number when
 * the menu first draws it. A later Fanfare event then fades that number out and draws the saved
 * score. The module also adds a single corner button when the screen switches to the leaderboards
 * or achievements page, and dragging the screen removes it.
 */
using UnityEngine;
using System;
using System.Collections;

public class LeaderboardsModule : AbstractModule
{
	int lastShownHighscore;
	private T2DString highscoreText;
	private T2DSprite highscoreStamp;

	bool prepareFanfare, hiscore;
	
	private T2DEventButton gameCenterButton;
	
	public void Start ()
	{
		lastShownHighscore = SaveManager.loadValueInt("HighScore");
	}
	
	public override void handleEvent(PEventObject thisEvent)
	{
		switch (thisEvent.m_event)
		{
			
			case PEvent.EnterMenu:
			// The score is shown only once at least one round has been played, 0.5 s after the
			// menu opens.
			if (SaveManager.loadValueInt("RoundCount") >= 1)
			{
				if (prepareFanfare)
				{
					StartCoroutine(fadeInHighscore());
				} else
				{
					StartCoroutine(fadeInHighscore());
				}
			}
			prepareFanfare = false;
			break;
			
			case PEvent.PrepareFanfare:
			prepareFanfare = true;
			break;
			
			
			case PEvent.Fanfare:
			
			if (hiscore)
			{
				StartCoroutine(updateHighscore());
				// The coroutine runs up to its first wait before this line. So when it later
				// redraws the score, hiscore is already false.
				hiscore = false;
			}
			break;
			
			case PEvent.ExitMenu:
			hiscore = false;
			// Stops a pending fade-in or fanfare, so neither can draw on a menu that has closed.
			StopAllCoroutines();
			removeHighscore();
			break;
			
			case PEvent.LeaderboardsButtonPress:
			leaderBoardsButtonPress();
			break;
			
			case PEvent.ScreenDragStarted:
			T2D.safeDestroy(ref gameCenterButton);
			break;
			
			case PEvent.NewHighScore:
			hiscore = true;
			break;
			
			case PEvent.ScreenSwitched:
			var intEvent = (IntPEventObject)(thisEvent);
			
			if (intEvent.m_int == Constants.SCREEN_INT_LEADERBOARDS)
			{
				createGameCenterButton();
			} else if (intEvent.m_int == Constants.SCREEN_INT_ACHIEVEMENTS)
			{
				createGameCenterButton(true);
			}
			break;
		}
	}

	void leaderBoardsButtonPress()
	{
		if (UnityEngine.Debug.isDebugBuild) return;
	}

	void createGameCenterButton(bool _achievementButton = false)
	{
		// Only one button exists at a time. Once the page switches, ScreenDragStarted must destroy
		// the old button before another can be made.
		if (gameCenterButton == null)
		{
			gameCenterButton = gameObject.AddComponent<T2DEventButton>();
			if (_achievementButton)
			{
				gameCenterButton.setEvent(new PEventObject(PEvent.AchievementsButtonPress));
				gameCenterButton.setEntity(T2DSpriteFrames.getFrame(T2DSpriteFrames.GameCenterButton), 70, 70);
				// The achievements button sits at +1.5 screen widths and the leaderboards button
				// at -1.5, both 50 units above the bottom of the camera's orthographic view.
				gameCenterButton.setPosition(new Vector3(Screen.width * Lantalin.screenInverseScaleFactor * 1.5f, -Camera.main.orthographicSize + 50, 0f));
			} else {
				gameCenterButton.setEvent(new PEventObject(PEvent.LeaderboardsButtonPress));
				gameCenterButton.setEntity(T2DSpriteFrames.getFrame(T2DSpriteFrames.GameCenterButton), 70, 70);
				gameCenterButton.setPosition(new Vector3(-Screen.width * Lantalin.screenInverseScaleFactor * 1.5f, -Camera.main.orthographicSize + 50, 0f));
			}
			gameCenterButton.tweenInBounceV2();
			T2DContainer.registerContainerListener(gameCenterButton);
		}
	}

	void createHighscore(FontColor _fontColor = FontColor.Silver)
	{
		removeHighscore();
		// While a new high score is pending, the previously shown number is kept so the fanfare
		// can reveal the change.
		if (!hiscore)
		{
			lastShownHighscore = SaveManager.loadValueInt("HighScore");
		}
		highscoreText = T2DString.createString<T2DString>(lastShownHighscore.ToString(), new Vector3(-330f, -15f, 0f), 0.65f, FAlign.CENTER, FAlign.CENTER, _fontColor);
		T2DContainer.registerContainerListener(highscoreText);
	}
	
	void removeHighscore()
	{
		T2D.safeDestroy(ref highscoreText);
		T2D.safeDestroy(ref highscoreStamp);
	}

	IEnumerator fadeInHighscore()
	{
		yield return new WaitForSeconds(.5f);
		createHighscore();
	}

	IEnumerator updateHighscore()
	{
		// Needs highscoreText to already exist. It is created by fadeInHighscore 0.5 s after
		// EnterMenu.
		highscoreText.fadeOut();
		yield return new WaitForSeconds(.25f);

		lastShownHighscore = SaveManager.loadValueInt("HighScore");
		createHighscore();
		highscoreText.slamInScreen();
		dispatchDelayedEvent(0.1f, new MessagePEventObject(PEvent.EffectAudio, "SlamInScreen"));
		yield return new WaitForSeconds(.5f);
		// The sticker appears 0.5 s after the score slams in, with a random value between -50 and
		// -20 passed as its third argument.
		highscoreStamp = T2D.createSprite(T2DSpriteFrames.getFrame(T2DSpriteFrames.StickerHighscore), new Vector3(-230f, 40f, 0f), -1f * UnityEngine.Random.Range(20f, 50f), 100);
		highscoreStamp.slamInScreen();
		T2DContainer.registerContainerListener(highscoreStamp);
		dispatchDelayedEvent(0.1f, new MessagePEventObject(PEvent.EffectAudio, "SlamInScreen"));

	}
	
	
}
