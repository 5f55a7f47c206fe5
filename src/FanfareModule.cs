/*
 * Runs the end-of-round fanfare as a chain of delayed events. PrepareFanfare arms a flag, and the
 * next EnterMenu clears it; if the flag was armed, coin updating starts when the saved RoundCount
 * is at least 5, otherwise score updating starts. When coin updating stops, score updating starts,
 * and when that stops, a Fanfare event carries the largest FanfareParameter received. That value
 * spawns a coin rain or a post-it object. ExitMenu or a screen drag destroys it, calls
 * StopAllCoroutines and resets the parameter.
 */
using UnityEngine;

public class FanfareModule : AbstractModule
{
	private int fanfareParameter;
	
	private bool prepareFanfare;

	GameObject postiteffectobject;

	public FanfareModule()
	{
	}
	
	override public void handleEvent(PEventObject thisEvent) 
	{
		switch(thisEvent.m_event) 
		{
		case PEvent.EnterMenu:
			if(prepareFanfare == true)// fanfares are prepared only (when game ends)
			{
				if(SaveManager.loadValueInt("RoundCount") >= 5)
				{
                    dispatchDelayedEvent(1, new PEventObject(PEvent.StartUpdatingCoins));
				}
				else
				{
                    dispatchDelayedEvent(1, new PEventObject(PEvent.StartUpdatingScores));
				}
			}
			prepareFanfare = false;
			break;
		case PEvent.PrepareFanfare:
			prepareFanfare = true;
			break;

		case PEvent.StopUpdatingCoins:
            dispatchDelayedEvent(1f, new PEventObject(PEvent.StartUpdatingScores));
			break;

		case PEvent.StopUpdatingScores:// dispatch delayed fanfare --value== int== which will define the actual fanfare  start(its value comes from  fanfareParameter)
            dispatchDelayedEvent(0.5f, new IntPEventObject(PEvent.Fanfare, fanfareParameter));
			break;
		case PEvent.Fanfare:
		{
			var cIntPEventObject = (IntPEventObject) thisEvent;
			switch(cIntPEventObject.m_int)
			{
				
			case Constants.FANFARE_INT_COINS:
					postiteffectobject = T3D.instantiate("CoinRain");


				break;
			case Constants.FANFARE_INT_HIGHSCORE:
					postiteffectobject = T3D.instantiate("PostIt");

				break;
			}
			break;
		}
		case PEvent.FanfareParameter:// the biggest fanfare value wins
			var parameterEvent = (IntPEventObject) thisEvent;
			if(parameterEvent.m_int > fanfareParameter) {
				fanfareParameter = parameterEvent.m_int;
			}
			break;
		
		case PEvent.ExitMenu:
		case PEvent.ScreenDragStarted:
				if(postiteffectobject != null)
					Destroy(postiteffectobject);

				StopAllCoroutines();

				// Zero matches neither fanfare code, so a round that sends no parameter shows
				// nothing.
				fanfareParameter = 0;

				break;

		}
	}
}
