using UnityEngine;

/// <summary>
/// Runs the tutorial of the first round and counts the rounds: every round, the tutorial's timed
/// round included, is counted when its countdown starts.
/// </summary>
public class TutorialModule : AbstractModule
{
	private bool inTutorial = false;

	public override void Awake()
	{
		NextRoomDoor.doorBroken += onDoorBroken;
	}

	public override void OnDestroy()
	{
		NextRoomDoor.doorBroken -= onDoorBroken;
		base.OnDestroy();
	}

	public override void handleEvent(PEventObject thisEvent)
	{
		switch(thisEvent.m_event)
		{
		case PEvent.EnterGame:
			// Delayed, so that every module has handled EnterGame first.
			if(SaveManager.loadValueInt("RoundCount") == 0)
			{
				inTutorial = true;
				dispatchDelayedEvent(0f, new IntPEventObject(PEvent.EnterTutorial, Constants.TUTORIAL_FIRST));
			}
			else
			{
				startCountdown();
			}
			break;

		case PEvent.StartTutorial:
			IntPEventObject _tutorial = (IntPEventObject)thisEvent;
			Lantalin.dispatchEvent(new EffectTextPEventObject(PEvent.EffectText, Constants.TUTORIALTEXT[_tutorial.m_int - 1], FontColor.Gold, 1f, FAlign.CENTER, FAlign.CENTER));
			PropTutorialTargetable.clearTargets();
			PropTutorialTargetable.setTargeting(PropType.DestroyableWall);
			break;

		case PEvent.ExitGame:
			inTutorial = false;
			break;
		}
	}

	private void onDoorBroken(NextRoomDoor _door)
	{
		if(!inTutorial)
		{
			return;
		}

		inTutorial = false;
		Lantalin.dispatchEvent(new PEventObject(PEvent.TutorialDone));
		Lantalin.dispatchEvent(new PEventObject(PEvent.ExitTutorial));
		startCountdown();
	}

	private void startCountdown()
	{
		SaveManager.addToValue("RoundCount", 1);
		dispatchDelayedEvent(0f, new PEventObject(PEvent.StartCountdown));
	}
}
