/*
 * Shows an announcement for the buzz type that is active when a countdown starts. ActivateBuzz and
 * DeActivateBuzz events set or clear activeBuzz. StartCountdown runs a coroutine that shows the
 * tagline, animates a matching 3D button and plays its sound.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BuzzModule : AbstractModule
{
	private BuzzType activeBuzz;
	
	public override void handleEvent(PEventObject thisEvent)
	{
		switch(thisEvent.m_event)
		{
		case PEvent.ActivateBuzz:
			BuzzPEventObject posBPEObj = (BuzzPEventObject)thisEvent;
			activeBuzz = posBPEObj.buzzType;
			break;
			
		case PEvent.DeActivateBuzz:
			activeBuzz = BuzzType.None;
			break;
			
		case PEvent.StartCountdown:
			StartCoroutine(introCoroutine());
			break;
		}
	}
	
	private IEnumerator introCoroutine()
	{
		// If no buzz is set (the enum's zero value), nothing is shown.
		if (activeBuzz == 0) {
			yield break;
		}
		
		string tagline = "buzz time";
		// Picks the prefab suffix: for example, Xpl gives 2, which instantiates "Buzz2". Any value
		// not handled stays 0 and gets the generic tagline.
		int buzzType = 0;
		if (activeBuzz == BuzzType.Nrg) {
			tagline = "FASTER ACTION";
			buzzType = 1;
		} else if (activeBuzz == BuzzType.Xpl) {
			tagline = "EXPLOSIVE DESTRUCTION";
			buzzType = 2;
		} else if (activeBuzz == BuzzType.Lck) {
			tagline = "LUCKY MOMENTS";
			buzzType = 3;
		}
		
		T2DString buzzTimeText = T2DString.createString<T2DString>(tagline, 
			new Vector3(0, -100f, 0), 1f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
		buzzTimeText.tweenAnnouncementAndRemoval(new Vector3(0, -100f, 0), 1f);
		
		GameObject buzzObject = T3D.instantiate("Buzz" + buzzType, new Vector3(0, 1.3f, 4), null);
		// The coroutine stops early if the prefab is missing or has no Animation, so every later
		// animation call can assume both exist.
		if (buzzObject == null || buzzObject.animation == null) {
			yield break;
		}

		buzzObject.animation["ButtonTweenIn"].speed = 2.5f;
		buzzObject.animation.Play("ButtonTweenIn");
		yield return new WaitForSeconds(0.3f);
		
		if (buzzType == 1) {
			Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, "BuzzNrg"));
		} else if (buzzType == 2) {
			Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, "BuzzXpl"));
		} else if (buzzType == 3) {
			Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, "BuzzLck"));
		}
		yield return new WaitForSeconds(0.7f);
		buzzObject.animation.Play("ButtonTweenOut");
		// Waits for the full tween-out clip before destroying the object, so the button is not cut
		// off mid-animation.
		yield return new WaitForSeconds(buzzObject.animation["ButtonTweenOut"].length);
		Destroy(buzzObject);
		buzzObject = null;
	}
}
