/*
 * Drives the in-game pause controls from events. StartGame and Resume show a top-right pause
 * toggle, Pause replaces it with resume, restart, menu and audio buttons, and Resume, GameOver or
 * ExitGame tear them down. The mute choice is saved under AudioMute and applied to the global
 * volume at Start and on each toggle. During buzz or a game-center match the restart button is
 * left out and resume and menu move in from ±125 to ±63. Timed events hide the pause button for a
 * given duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PauseModule : AbstractModule {


	#region FIELDS

	T2DToggleButton pauseButton;
	T2DEventButton resumeButton;
	T2DStateButton restartButton;
	T2DStateButton quitButton;
	T2DToggleButton audioButton;

	bool buzzActivated;
    bool gcMatchActivated;


	#endregion

	public PauseModule():base() {

	}


	public void Start(){

		if(SaveManager.loadValueBool("AudioMute")){
			AudioController.SetGlobalVolume(0);
		}else{
			AudioController.SetGlobalVolume(1);
		}

	}



	public override void handleEvent(PEventObject thisEvent) {
		switch(thisEvent.m_event){


            case PEvent.ExitGame:

                base.StopAllCoroutines();

                T2D.safeDestroy(ref pauseButton);
                T2D.safeDestroy(ref resumeButton );
                T2D.safeDestroy(ref restartButton);
                T2D.safeDestroy(ref quitButton   );
                T2D.safeDestroy(ref audioButton  );

                break;


			case PEvent.Pause:
				
				// Stopping coroutines first cancels a pending temporaryDisablePause, which would
				// otherwise bring the pause button back over the pause menu.
				base.StopAllCoroutines();
				
				T2D.safeDestroy(ref pauseButton);
				
				StartCoroutine(showResumeButton());
				StartCoroutine(showRestartButton());
				StartCoroutine(showQuitButton());
				StartCoroutine(showAudioButton());
				
				break;


            case PEvent.ActivateBuzz:
                
                buzzActivated = true;

                break;

            case PEvent.DeActivateBuzz:

                buzzActivated = false;

                break;



            case PEvent.ActivateGameCenterMatch:

                gcMatchActivated = true;

                break;
                
            case PEvent.DeActivateGameCenterMatch:

                gcMatchActivated = false;

                break;




            case PEvent.GameOver:

                base.StopAllCoroutines();

                T2D.safeDestroy(ref pauseButton);


                break;
			
			
			case PEvent.Resume:
				
				// This also cancels any show coroutine still in its 0.25 s wait, so no pause-menu
				// button appears after resuming.
				base.StopAllCoroutines();
				
				showPauseButton();
				
				T2D.safeDestroy(ref resumeButton);

				T2D.safeDestroy(ref restartButton);

				T2D.safeDestroy(ref quitButton);

				T2D.safeDestroy(ref audioButton);
								
				break;


			case PEvent.StartGame:

				base.StopAllCoroutines();

				showPauseButton();

				break;
				
			
			case PEvent.BuzzTransition:

				FloatPEventObject p = (FloatPEventObject)thisEvent;

				StartCoroutine(temporaryDisablePause(p.m_float));

				break;

			case PEvent.ToggleAudioOff:

				SaveManager.saveValue("AudioMute",true);
				AudioController.SetGlobalVolume(0);

				break;

			case PEvent.ToggleAudioOn:

				SaveManager.saveValue("AudioMute",false);

				AudioController.SetGlobalVolume(1);

				break;


			case PEvent.TimerSleepStarted:

				if(!GameModule.isInTutorialMode()){

					FloatPEventObject f = (FloatPEventObject)thisEvent;

					// Started and stopped by name, because StopCoroutine with a string stops only
					// coroutines started with that string; in tutorial mode the pause button is
					// left alone.
					base.StopCoroutine("temporaryDisablePause");
					base.StartCoroutine("temporaryDisablePause",f.m_float);

				}



				break;
		
		}
	}








	#region buttons
	IEnumerator showResumeButton() {

		// Each show coroutine checks for an existing button first, so a repeated Pause does not
		// stack copies, then waits 0.25 s before creating it.
		if(resumeButton == null) {

			yield return new WaitForSeconds(0.25f);

			resumeButton = base.gameObject.AddComponent<T2DEventButton>();

			resumeButton.setEvent(new PEventObject(PEvent.Resume));

			resumeButton.setEntity(T2DSpriteFrames.getFrame(T2DSpriteFrameId.PLAY));

            if (!buzzActivated && !gcMatchActivated)
            {
                
				resumeButton.setPosition(new Vector3(-125f, 0, 0));
                
            }
            else
            {
                
				resumeButton.setPosition(new Vector3(-63f, 0, 0));
                
            }
            
			
			resumeButton.tweenIn();


		}

	}

	IEnumerator showRestartButton() {

		// Restart is left out during buzz or a match, and the flags are read when the coroutine
		// starts, before its wait.
		if(restartButton == null && !buzzActivated && !gcMatchActivated) {

			yield return new WaitForSeconds(0.25f);

			restartButton = base.gameObject.AddComponent<T2DStateButton>();

			restartButton.setStateTo(LantalinState.Game);

			restartButton.setEntity(T2DSpriteFrames.getFrame(T2DSpriteFrameId.RESTART));

			restartButton.setPosition(new Vector3(0,0,0));

			restartButton.tweenIn();


		}

	}


	IEnumerator showQuitButton() {

		if(quitButton == null) {

			yield return new WaitForSeconds(0.25f);

			quitButton = base.gameObject.AddComponent<T2DStateButton>();

			quitButton.setStateTo(LantalinState.Menu);

			quitButton.setEntity(T2DSpriteFrames.getFrame(T2DSpriteFrameId.MENU));

            if (!buzzActivated && !gcMatchActivated)
            {
                quitButton.setPosition(new Vector3(125f, 0, 0));
            }
            else
            {
                quitButton.setPosition(new Vector3(63f,0,0));
            }
            
			quitButton.tweenIn();



		}

	}

	IEnumerator showAudioButton() {

		if(audioButton == null) {

			yield return new WaitForSeconds(0.25f);

			audioButton = base.gameObject.AddComponent<T2DToggleButton>();

			// The button starts on, showing AUDIO_ON, so releasing it then sends ToggleAudioOff; a
			// saved mute switches it to the off frame first without sending an event.
			audioButton.setEvents(
				new PEventObject(PEvent.ToggleAudioOff),
				new PEventObject(PEvent.ToggleAudioOn));

			audioButton.setEntity(
				T2DSpriteFrames.getFrame(T2DSpriteFrameId.AUDIO_ON),
				T2DSpriteFrames.getFrame(T2DSpriteFrameId.AUDIO_OFF));

			audioButton.setPosition(new Vector3(0,-200f,0));


			if(SaveManager.loadValueBool("AudioMute")){
				audioButton.setToggle(false);
			}

			audioButton.tweenIn();



		}

	}



	void showPauseButton() {
		if(pauseButton == null) {
			pauseButton = base.gameObject.AddComponent<T2DToggleButton>();
			// Pressing while on sends Pause and flips to off, so the next press sends Resume.
			pauseButton.setEvents(new PEventObject(PEvent.Pause),new PEventObject(PEvent.Resume));
			pauseButton.setEntity(
				T2DSpriteFrames.getFrame(T2DSpriteFrameId.PAUSE),
				T2DSpriteFrames.getFrame(T2DSpriteFrameId.PAUSE)
			);
			// Placed 50 units in from the right edge and from the top of the view, with a widened
			// touch area.
			pauseButton.setPosition(new Vector3( (Screen.width*.5f)*Lantalin.screenInverseScaleFactor - 50,Camera.main.orthographicSize-50,0));
			pauseButton.tweenIn();
			pauseButton.setWideTouchArea(5);


		}

	}

	/// <summary>
	/// Removes the pause button and restores it after _pauseTime seconds of WaitForSeconds, which
	/// counts scaled game time.
	/// </summary>
	IEnumerator temporaryDisablePause(float _pauseTime) {

		T2D.safeDestroy(ref pauseButton);

		yield return new WaitForSeconds(_pauseTime);

		showPauseButton();

	}
	#endregion



}
