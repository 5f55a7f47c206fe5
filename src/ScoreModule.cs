/*
 * Tracks the score of one round and shows it during play, then saves the results and shows them on
 * the menu, all driven by PEvents through handleEvent. EnterGame resets the score and notes the
 * active buzz, AddScore raises it while the in-game text exists, and ExitGame fades that text and
 * calls processResult to save LastScore, the high score and per-buzz records. On the menu
 * LastScore is shown by resultIn or, after a fanfare was announced, rolled up by fanfareIn, and
 * ResultLoop messages show and fade it in turn. Most handlers stop all coroutines first, so only
 * one timed sequence runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreModule : AbstractModule {
    
    public static Vector3 SCORE_POSITION_INGAME {get; private set;}

    private T2DString gameScoreUIText;
    private T2DString resultScoreUIText;
    private int score;
    /// <summary>
    /// Buzz that is active right now, set by ActivateBuzz and cleared by DeActivateBuzz; EnterGame
    /// copies it into lastGameStartedWithBuzz, so records go to the buzz the round began with even
    /// if it changes later.
    /// </summary>
    private BuzzType currentlyActiveBuzz;
    private BuzzType lastGameStartedWithBuzz;
    /// <summary>
    /// Set by PrepareFanfare. While it is set, EnterMenu and a switch to the main screen skip the
    /// plain result display, because StartUpdatingScores will show the score through fanfareIn;
    /// both places clear it afterwards.
    /// </summary>
    private bool prepareFanfare;
    /// <summary>
    /// True only when GameOver arrived after the latest EnterGame; processResult sends NewScore
    /// only in that case.
    /// </summary>
    private bool lastGameFinishedProperly;
    
    public void Start()
    {
		// Left screen edge in world units plus 35, and the camera's orthographic size minus 10;
		// with a 640-pixel-wide screen and a scale factor of 1, x is -320 + 35 = -285.
		SCORE_POSITION_INGAME = new Vector3(-((float)Screen.width)*0.5f*Lantalin.screenInverseScaleFactor + 35f, Camera.main.orthographicSize-10f, 0f);
	}

    public override void handleEvent(PEventObject thisEvent)
    {
        switch(thisEvent.m_event)
        {
            // BUZZ
            case PEvent.ActivateBuzz:
                BuzzPEventObject bEvent = (BuzzPEventObject)thisEvent;
                currentlyActiveBuzz = bEvent.buzzType;
                break;

            case PEvent.DeActivateBuzz:
                currentlyActiveBuzz = BuzzType.None;
                break;

            // INGAME
            case PEvent.EnterGame:
                lastGameFinishedProperly = false;
                score = 0;
                lastGameStartedWithBuzz = currentlyActiveBuzz;
                break;

            case PEvent.GameOver:
                // Adds this round's score to the saved all-time total, once per GameOver.
                SaveManager.addToValue("allTimeScoreTotal", score);
                lastGameFinishedProperly = true;
                break;

            case PEvent.ExitGame:
                // The in-game text fades and is removed 0.25 s later, while processResult runs at
                // once and still reads this round's score.
                StopAllCoroutines();
                StartCoroutine("exitIngame");
                processResult();
                break;

            // MENU
            case PEvent.EnterMenu:
                StopAllCoroutines();
                // The result only shows once at least one round is recorded, and then only 0.5 s
                // later through resultIn.
                if(SaveManager.loadValueInt("RoundCount") >= 1 && !prepareFanfare)
                {
                    StartCoroutine(resultIn(SaveManager.loadValueInt("LastScore")));
                }
                prepareFanfare = false;
                break;

            case PEvent.PrepareFanfare:
                prepareFanfare = true;
                break;

            case PEvent.ExitMenu:
                StopAllCoroutines();
                removeResultScore();
                break;

            case PEvent.AddScore:
                ScorePEventObject sEvent = (ScorePEventObject)thisEvent;
                // Scores flagged as tutorial never count.
                if(!sEvent.tutorial){ addScore(sEvent.scoreCount); }
                break;

            case PEvent.StartCountdown:
                StopAllCoroutines();
                // The in-game score text appears one second after the countdown starts.
                StartCoroutine("createGameScore");
                break;

            case PEvent.StartUpdatingScores:
                StopAllCoroutines();
                // Rolls the saved LastScore up from 0 in a freshly built result text.
                StartCoroutine("fanfareIn", SaveManager.loadValueInt("LastScore"));
                break;

            // RESULT SCREEN LOOP
            case PEvent.ResultLoop:
                MessagePEventObject msgEvent = (MessagePEventObject)thisEvent;
                StopAllCoroutines();
                // "Score" brings the result back through resultIn, which dispatches "Coins" 3 s
                // later; "Coins" fades it out. Other messages only stop the coroutines.
                if(msgEvent.m_message == "Score")
                {
                    StartCoroutine(resultIn(SaveManager.loadValueInt("LastScore")));
                } else if(msgEvent.m_message == "Coins")
                {
                    resultOut();
                }
                break;

            // GLOBAL RESULT SCREEN EVENTS
            case PEvent.ScreenDragStarted:
                // Cancels any pending result display while the player drags between screens.
                StopAllCoroutines();
                break;
            case PEvent.ScreenSwitched:
                IntPEventObject iEvent = (IntPEventObject)thisEvent;
                // Returning to the main screen repeats the EnterMenu check; any other screen
                // destroys the result text.
                if(iEvent.m_int == Constants.SCREEN_INT_MAIN)
                {
                    if(SaveManager.loadValueInt("RoundCount") >= 1 && !prepareFanfare)
                    {
                        StartCoroutine(resultIn(SaveManager.loadValueInt("LastScore")));
                    }
                    prepareFanfare = false;
                } else 
                {
                    removeResultScore();
                }
                break;
        }
    }

    private void addScore(int _addition)
    {
        // Points are not added at all while the in-game text doesn't exist, that is before
        // createGameScore has built it or after removeGameScore has destroyed it.
        if(gameScoreUIText == null){ return; }
        score += _addition;
        // The roll starts from the previous total: with a score of 40 and 10 added, the text rolls
        // from 40 to 50. Stopping the text's coroutines first leaves only this roll running.
        gameScoreUIText.StopAllCoroutines();
        gameScoreUIText.rollNumber(score-_addition, score, 170, string.Empty, false, PEvent.None);
    }

    private IEnumerator exitIngame()
    {
		if(gameScoreUIText != null){ gameScoreUIText.fadeOut(0f); }
		yield return new WaitForSeconds(0.25f);
        removeGameScore();
    }

    private void processResult()
    {
        // Saved first, so that resultIn and fanfareIn on the menu read this round's score.
        SaveManager.saveValue("LastScore", score);

        if(lastGameFinishedProperly)
        {
            string weapon = SaveManager.loadValueString("WeaponName", false);
            Lantalin.dispatchEvent(new PostGamePEventObject(PEvent.NewScore, score, weapon));
        }

        // Compared with strictly greater, so equalling the stored high score changes nothing.
        if(score > SaveManager.loadValueInt("HighScore"))
        {
            // new High-score!!!
            SaveManager.saveValue("HighScore", score);
            Lantalin.dispatchEvent(new IntPEventObject(PEvent.NewHighScore, score));
            // The high-score fanfare constant is sent right after NewHighScore.
            Lantalin.dispatchEvent(new IntPEventObject(PEvent.FanfareParameter, Constants.FANFARE_INT_HIGHSCORE));
        }


        // update top3's for all buzz-types
        this.updateBuzzTop3(lastGameStartedWithBuzz, score);

        // BUZZ-RECORD
        switch(lastGameStartedWithBuzz)
        {
            // vanilla BUZZ
            case BuzzType.None:
                // updateBuzzTop3 has already run against the old record, so this switch only
                // replaces first place. A round without a buzz keeps a single VanillaHigh with no
                // top three.
                if(score > SaveManager.loadValueInt("VanillaHigh"))
                {
                     SaveManager.saveValue("VanillaHigh", score);
                     Lantalin.dispatchEvent(new BuzzTypePEventObject(PEvent.NewBuzzHiScore, lastGameStartedWithBuzz));
                } 
                break;
            
            // NRG
            case BuzzType.Nrg:
                if(score > SaveManager.loadValueInt("NRGHigh"))
                {
                     SaveManager.saveValue("NRGHigh", score);
                     Lantalin.dispatchEvent(new BuzzTypePEventObject(PEvent.NewBuzzHiScore, lastGameStartedWithBuzz));
                } 
                break;
            case BuzzType.Xpl:
                if(score > SaveManager.loadValueInt("XPLHigh"))
                {
                     SaveManager.saveValue("XPLHigh", score);
                     Lantalin.dispatchEvent(new BuzzTypePEventObject(PEvent.NewBuzzHiScore, lastGameStartedWithBuzz));
                } 
                break;
            case BuzzType.Lck:
                if(score > SaveManager.loadValueInt("LCKHigh"))
                {
                     SaveManager.saveValue("LCKHigh", score);
                     Lantalin.dispatchEvent(new BuzzTypePEventObject(PEvent.NewBuzzHiScore, lastGameStartedWithBuzz));
                } 
                break;
        }

    }

    /// <summary>
    /// Removes any leftover in-game text before creating a new one that shows "0" at
    /// SCORE_POSITION_INGAME.
    /// </summary>
    private IEnumerator createGameScore()
    {
        yield return new WaitForSeconds(1f);

		removeGameScore();
		gameScoreUIText = T2DString.createString<T2DString>("0", SCORE_POSITION_INGAME, 0.8f, FAlign.LEFT, FAlign.TOP, FontColor.Silver);
		gameScoreUIText.bounceOnceFast(0f);
	}

    private void removeGameScore()
    {
		T2D.safeDestroy<T2DString>(ref gameScoreUIText);
	}

    private void createResult(int _result)
    {
        // Removing the old text first leaves only one result text on screen.
        removeResultScore();
		resultScoreUIText = T2DString.createString<T2DString>(_result.ToString(), new Vector3(330f, -15f, 0f), 0.65f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
		T2DContainer.registerContainerListener(resultScoreUIText);
	}

    private void removeResultScore()
    {
		T2D.safeDestroy<T2DString>(ref resultScoreUIText);
	}

    private IEnumerator resultIn(int _result)
    {
        yield return new WaitForSeconds(0.5f);
        // An existing result text is reused, so it keeps its number rather than taking _result.
        if(resultScoreUIText == null)
        {
            createResult(_result);
        }
        resultScoreUIText.fadeIn(0f);
        // With no rounds recorded the sequence ends here; otherwise it waits 3 s and dispatches
        // "Coins", which fades the text out.
        if(SaveManager.loadValueInt("RoundCount") < 1)
        {
            StopAllCoroutines();
        } else {
            yield return new WaitForSeconds(3f);
            Lantalin.dispatchEvent(new MessagePEventObject(PEvent.ResultLoop, "Coins"));
        }
    }

    private void resultOut()
    {
        if(resultScoreUIText != null)
        {
            resultScoreUIText.fadeOut(0f);
        }
    }

    private void updateBuzzTop3(BuzzType _buzz, int _score)
    {
        // Keeps three ranked scores per buzz by shifting them down. With NRGHigh 500, NRGHigh2 300
        // and NRGHigh3 100, a score of 400 moves 300 to NRGHigh3 and writes 400 to NRGHigh2. A
        // score of 600 moves 300 down and 500 into NRGHigh2, and processResult then writes 600 to
        // NRGHigh. Ties never enter because every test is strictly greater, and BuzzType.None has
        // no case.
        switch(_buzz)
        {
            // NRG
            case BuzzType.Nrg:
                if(_score > SaveManager.loadValueInt("NRGHigh"))
                {
                     SaveManager.saveValue("NRGHigh3", SaveManager.loadValueInt("NRGHigh2"));
                     SaveManager.saveValue("NRGHigh2", SaveManager.loadValueInt("NRGHigh"));
                } else if(_score > SaveManager.loadValueInt("NRGHigh2"))
                {
                     SaveManager.saveValue("NRGHigh3", SaveManager.loadValueInt("NRGHigh2"));
                     SaveManager.saveValue("NRGHigh2", _score);
                } else if(_score > SaveManager.loadValueInt("NRGHigh3"))
                {
                     SaveManager.saveValue("NRGHigh3", _score);
                }
                break;

            // XPL
            case BuzzType.Xpl:
                if(_score > SaveManager.loadValueInt("XPLHigh"))
                {
                     SaveManager.saveValue("XPLHigh3", SaveManager.loadValueInt("XPLHigh2"));
                     SaveManager.saveValue("XPLHigh2", SaveManager.loadValueInt("XPLHigh"));
                } else if(_score > SaveManager.loadValueInt("XPLHigh2"))
                {
                     SaveManager.saveValue("XPLHigh3", SaveManager.loadValueInt("XPLHigh2"));
                     SaveManager.saveValue("XPLHigh2", _score);
                } else if(_score > SaveManager.loadValueInt("XPLHigh3"))
                {
                     SaveManager.saveValue("XPLHigh3", _score);
                }
                break;

            // LCK
            case BuzzType.Lck:
                if(_score > SaveManager.loadValueInt("LCKHigh"))
                {
                     SaveManager.saveValue("LCKHigh3", SaveManager.loadValueInt("LCKHigh2"));
                     SaveManager.saveValue("LCKHigh2", SaveManager.loadValueInt("LCKHigh"));
                } else if(_score > SaveManager.loadValueInt("LCKHigh2"))
                {
                     SaveManager.saveValue("LCKHigh3", SaveManager.loadValueInt("LCKHigh2"));
                     SaveManager.saveValue("LCKHigh2", _score);
                } else if(_score > SaveManager.loadValueInt("LCKHigh3"))
                {
                     SaveManager.saveValue("LCKHigh3", _score);
                } 
                break;
        }
    }

    private IEnumerator fanfareIn(int _result)
    {
        // The text starts at "0" and slams in, and the slam sound is dispatched 0.1 s later.
        resultScoreUIText = T2DString.createString<T2DString>("0", new Vector3(330f, -15f, 0f), 0.65f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
		T2DContainer.registerContainerListener(resultScoreUIText);
        resultScoreUIText.slamInScreen();
        dispatchDelayedEvent(0.1f, new MessagePEventObject(PEvent.EffectAudio, "SlamInScreen"));

        // start number-rolling a little after text enters...
        yield return new WaitForSeconds(0.5f);

        // The third argument grows with the score, so 400 gives 20, while addScore always passes
        // 170. StopUpdatingScores is the event argument here, where addScore passes PEvent.None.
        resultScoreUIText.rollNumber(0, _result, _result/20, string.Empty, true, PEvent.StopUpdatingScores);
        if(SaveManager.loadValueInt("RoundCount") < 1)
        {
            StopAllCoroutines();
        } else {
            // The rolled score stays for 10 s before "Coins" fades it.
            yield return new WaitForSeconds(10f);
            Lantalin.dispatchEvent(new MessagePEventObject(PEvent.ResultLoop, "Coins"));
        }
    }
}
