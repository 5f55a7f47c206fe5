/*
 * Runs the round's countdown clock and its on-screen label, driven by game events. EnterGame
 * resets the clock in a paused state. StartCountdown plays the start announcements and then sends
 * StartGame, which unpauses the clock. Update counts down, redraws the label whenever the
 * whole-second value drops, and sends GameOver at zero. Pause, a timed sleep and the game-over
 * sequence stop the countdown, and AddTime extends it.
 */
using System;
using System.Collections;
using UnityEngine;

public class TimerModule : AbstractModule {
	private float gameLength = 0f;

	private bool paused = true;
	private bool sleep = false;

	private float timer = 0f;
	private int timerSeconds = 0;

	/// <summary>
	/// Seconds at or below which each tick sends TimerTick and bounces the label.
	/// </summary>
	private int endCounter = 5;

	private T2DString uiText;

	private BuzzType activeBuzz = BuzzType.None;

	public override void handleEvent (PEventObject thisEvent) {
		switch(thisEvent.m_event) {
		case PEvent.EnterGame:
			paused = true;
			sleep = false;
			gameLength = getLength();
			timer = gameLength;
			endCounter = 5;
			timerSeconds = Mathf.FloorToInt(gameLength);
		break;

		case PEvent.ExitGame:
			StartCoroutine(hide());
		break;

		case PEvent.EnterTutorial:
			IntPEventObject tutorialEvent = (IntPEventObject) thisEvent;
			StartCoroutine(enterTutorial(tutorialEvent.m_int));
		break;

		case PEvent.Pause:
			paused = true;
		break;

		case PEvent.Resume:
			paused = false;
		break;

		case PEvent.AddTime:
			IntPEventObject timeEvent = (IntPEventObject) thisEvent;
			addTime(timeEvent.m_int);
		break;

		case PEvent.GameOver:
			paused = true;
			StartCoroutine("gameOver");
		break;

		case PEvent.StartGame:
			paused = false;
		break;

		case PEvent.StartCountdown:
			StartCoroutine(countdown());
			StartCoroutine(show(2f, true));
		break;

		case PEvent.ActivateBuzz:
			BuzzPEventObject buzzEvent = (BuzzPEventObject) thisEvent;
			activeBuzz = buzzEvent.buzzType;
		break;

		case PEvent.DeActivateBuzz:
			activeBuzz = BuzzType.None;
		break;

		case PEvent.TimerSleepStarted:
		// A new sleep replaces a running one; it is started by name so StopCoroutine can find it.
		if(sleep) { StopCoroutine("timerSleep"); }
			sleep = true;

			FloatPEventObject p = (FloatPEventObject) thisEvent;
			StartCoroutine("timerSleep", p.m_float);
		break;
		}
	}

	private int getLength() {
		int _offset = 0;
		switch(_offset) {
			case 1: return 65;
			case 2: return 70;
			case 3: return 75;
			case 4: return 80;
			case 5: return 85;
			default: return 60;
		}
	}

	private void addTime(int addition) {
		timer += addition;	
		// Rounds up, e.g. 12.3 s plus 5 gives 17.3 and displays 18.
		timerSeconds = Mathf.CeilToInt(timer);
		StartCoroutine(show(0f, false));
	}

	public void Update() {
		if(paused) { return; }
		if(sleep) { return; }

		timer -= ConstantTime.deltaTime;
		// When this module handles GameOver it pauses, which stops further countdown here.
		if(timer <= 0) {
			Lantalin.dispatchEvent(new PEventObject(PEvent.GameOver));
		}

		// Redraws only when the rounded-up value drops. At 5.2 s it reads 6; crossing 5.0 makes it
		// 5, which is within endCounter, so TimerTick 5 is sent.
		if(Mathf.CeilToInt(timer) < timerSeconds) {
			timerSeconds = Mathf.CeilToInt(timer);

			if(timerSeconds <= endCounter) {
				Lantalin.dispatchEvent(new IntPEventObject(PEvent.TimerTick, timerSeconds));
				StartCoroutine(show(0f, true));
			} else {
				StartCoroutine(show(0f, false));
			}
		}
	}

	private IEnumerator timerSleep(float _time) {
		while(_time > 0) {
			// Sleep time passes only while the clock is not paused.
			if(!paused) { _time -= Time.deltaTime; }
			yield return null;
		}

		sleep = false;
		Lantalin.dispatchEvent(new PEventObject(PEvent.TimerSleepEnded));
	}

	private IEnumerator show(float _delay, bool _tweenTransition = false) {
		yield return new WaitForSeconds(_delay);
		// Each redraw replaces the previous label.
		removeString();

		string timerString = buildString(timerSeconds);
		uiText = T2DString.createString<T2DString>(timerString, new Vector3(Screen.width * .5f * Lantalin.screenInverseScaleFactor - 160f,
			Camera.main.orthographicSize - 10f, 0f), .8f, FAlign.CENTER, FAlign.TOP, FontColor.Silver);
		if(_tweenTransition) {
			uiText.bounceOnceFast();
		}
	}

	private string buildString(int time) {
		// Formats the time as minutes:seconds with two-digit seconds, e.g. 65 gives 1:05 and 75
		// gives 1:15.
		float timeM = timerSeconds / 60f;
		int _minutes = Mathf.FloorToInt(timeM);

		float timeS = timerSeconds % 60f;
		int _seconds = Mathf.CeilToInt(timeS);

		string _timeS = null;
		if(_seconds < 10) {
			_timeS = ":0" + _seconds;
		} else {
			_timeS = ":" + _seconds;
		}

		string _timeM = _minutes.ToString();
		return _timeM + _timeS;
	}

	private IEnumerator hide() {
		if(uiText != null) { uiText.fadeOut(); }
		yield return new WaitForSeconds(.25f);
		removeString();
	}

	private void removeString() {
		T2D.safeDestroy(ref uiText);
	}

	private IEnumerator gameOver() {
		tweenText("TIME IS UP");
		yield return new WaitForSeconds(.75f);

		// Unused assets are unloaded and a garbage collection is forced before the state returns
		// to the menu.
		AsyncOperation unload = Resources.UnloadUnusedAssets();
		yield return unload;

		GC.Collect();

		Lantalin.dispatchEvent(new PEventObject(PEvent.PrepareFanfare));
		Lantalin.instance.changeStateTo(LantalinState.Menu);
	}

	private IEnumerator enterTutorial(int _tutorialNumber) {
		yield return new WaitForSeconds(3f);
		Lantalin.dispatchEvent(new IntPEventObject(PEvent.StartTutorial, _tutorialNumber));
	}

	private IEnumerator countdown() {
		// StartGame follows 3.5 s after the start. The first announcement appears only when no
		// buzz is active.
		yield return new WaitForSeconds(.5f);
		switch(activeBuzz) {
			case BuzzType.None:
				tweenText("SMASH THE OFFICE");
			break;
		}

		yield return new WaitForSeconds(1f);
		tweenText("MAKE HIGHSCORE");
		yield return new WaitForSeconds(1f);
		tweenText("GET READY");

		yield return new WaitForSeconds(1f);
		Lantalin.dispatchEvent(new PEventObject(PEvent.StartGame));
	}

	private void tweenText(string _text) {
		T2DString _label = T2DString.createString<T2DString>(_text, Vector3.zero, 1f,
			FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
		_label.tweenAnnouncementAndRemoval(Vector3.zero, 1f);
	}
}
