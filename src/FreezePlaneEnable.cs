/*
 * Shows and hides the freeze overlay in step with CollectableBonusTime's static freeze events. The
 * object hides itself in Awake. A freeze start plays the AnimateAlphaIn clip forward and shows the
 * object. A freeze end plays the same clip backward from its end, then hides the object once the
 * clip's length has elapsed.
 */
using System.Collections;
using UnityEngine;

public class FreezePlaneEnable: MonoBehaviour {
	
	private Animation m_animation;
	private AnimationState fadeIn;
	
	private void Awake()
	{
		CollectableBonusTime.FreezeTimeStarted += OnFreeze;
		CollectableBonusTime.FreezeTimeEnded += OnFreezeEnd;
		
		m_animation = animation;
		fadeIn = m_animation ["AnimateAlphaIn"];
		// Clamp holds the clip on its end frame instead of looping it.
		fadeIn.wrapMode = WrapMode.Clamp;
		
		gameObject.active = false;
	}
	
	private void OnFreeze()
	{
		// Stops a fade-out still waiting to hide the overlay, then plays forward from the start.
		StopAllCoroutines();
		m_animation.Play(fadeIn.name);
		fadeIn.time = 0;
		fadeIn.speed = 1;
		gameObject.active = true;
	}
	
	private void OnFreezeEnd()
	{
		StartAnimationOut();
	}
	
	public void StartAnimationOut()
	{
		m_animation.Play(fadeIn.name);
		// Starting at the end with speed -1 plays the fade-in backward as a fade-out.
		fadeIn.time = fadeIn.length;
		fadeIn.speed = -1;
		
		StartCoroutine(disable(fadeIn.length));
	}
	
	private IEnumerator disable(float time)
	{
		yield return new WaitForSeconds(time);
		gameObject.active = false;
	}
	
	private void OnDestroy()
	{
		CollectableBonusTime.FreezeTimeStarted -= OnFreeze;
		CollectableBonusTime.FreezeTimeEnded -= OnFreezeEnd;
	}
}
