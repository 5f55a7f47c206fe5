/*
 * Allows one screenshot sequence per menu visit. EnterMenu clears the flag, and the first
 * ScreenShotTrigger after it sets the flag and starts takeScreenShot; later triggers in the same
 * visit are ignored. The sequence dispatches PreScreenShotEffects, waits 0.3 s, then dispatches
 * ScreenShotSaved.
 */
using UnityEngine;
using System.Collections;

public class ScreenshotModule : AbstractModule
{
	//==================================================
	// MEMBERS
	//==================================================
	private bool screenshotAlreadyTakenThisMenuVisit;

	//==================================================
	// CLASS
	//==================================================
	public override void handleEvent(PEventObject _eventObject)
    {
	    PEvent evt = _eventObject.m_event;
	
	    switch(evt)
	    {
		    case PEvent.EnterMenu:
            {
                this.screenshotAlreadyTakenThisMenuVisit = false;
                break;
  		    }
		    // Leaves the flag as it is, so it stays set until the next EnterMenu.
		    case PEvent.ExitMenu:
            {

	    	    break;
  		    }

            case PEvent.ScreenShotTrigger:
            {
                if(this.screenshotAlreadyTakenThisMenuVisit == true)
                {
                    // do nothing...
                } else
                {
                    this.screenshotAlreadyTakenThisMenuVisit = true;
                    StartCoroutine(this.takeScreenShot());
                }
                break;
  		    }
        }
    }

	//==================================================
	// METHODS
	//==================================================
    private IEnumerator takeScreenShot()
    {
        Lantalin.dispatchEvent(new PEventObject(PEvent.PreScreenShotEffects));
        yield return new WaitForSeconds(0.3f);
        Lantalin.dispatchEvent(new PEventObject(PEvent.ScreenShotSaved));
    }
}
