/*
 * Gives power-ups a brief slow-motion effect. Activation drops Time.timeScale to 0.05 and holds it
 * for 0.8 units of ConstantTime.deltaTime. resetSpeed then raises the scale by 5 per unit until it
 * passes 1 and pins it at 1. Pause records the current scale and stops the ramp; Resume restores
 * it and restarts the ramp if it was below 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpEffectModule : AbstractModule {
	
	private float originalFixedDelta;
	private float currentTimeScale;

	
	private float targetTimeScale = 0.05f;
	
	private float slowDownLength = 0.8f;
	
	private float slowDownSpeedUpRate = 5f;
	
	public PowerUpEffectModule() : base() {
	}
	
	public override void Awake() {
		base.Awake();
		
		originalFixedDelta = Time.fixedDeltaTime;
	}
	
	public override void handleEvent(PEventObject thisEvent) {
		switch(thisEvent.m_event) {
		
			
			case PEvent.ActivatePoweUp:
			
				BoolPEventObject activePUE = (BoolPEventObject)thisEvent;
            
                if(activePUE.m_bool)
                {
                    
                    base.StopAllCoroutines();
                    base.StartCoroutine(slowDownTime());
                    
                }
                
				break;
			
			case PEvent.Pause:
				base.StopAllCoroutines();
				onGamePause();
				break;
				
			case PEvent.ExitGame:
				base.StopAllCoroutines();
				onExitGame();
				break;
				
			case PEvent.Resume:
				onGameResume();
				break;
		}
	
	}
	
	private void onGamePause() {
		currentTimeScale = Time.timeScale;
	}
	
	private void onGameResume() {
		Time.timeScale = currentTimeScale;
		
		if(currentTimeScale < 1f) {
			StartCoroutine(resetSpeed());
		}
	}
	
	private void onExitGame() {
		updateTimeScales(1f);
	}
	
	IEnumerator slowDownTime() {

		float stopTimeValue = 0;
				
		Time.timeScale = targetTimeScale;

		while(stopTimeValue <= slowDownLength) {
			yield return null;
						
			stopTimeValue += ConstantTime.deltaTime;		
		}
		
		base.StartCoroutine(resetSpeed());
		
	}
	
	void updateTimeScales(float modifier){
		Time.timeScale = modifier;
		// fixedDeltaTime is kept at the original divided by the scale; with an original of 0.02
		// and a scale of 0.5 it becomes 0.04.
		Time.fixedDeltaTime = originalFixedDelta / modifier;
	}
	
	IEnumerator resetSpeed() {

		float modifier = Time.timeScale;
		
		// Starting from 0.05 at rate 5, the scale passes 1 after about 0.19 units of ConstantTime.
		while(Time.timeScale <= 1) {
			yield return null;
			
			modifier += slowDownSpeedUpRate * ConstantTime.deltaTime;
			updateTimeScales(modifier);
		}
		
		Time.timeScale = 1;
		updateTimeScales(1f);
		
	}
}
