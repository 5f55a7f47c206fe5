/*
 * Runs a freeze-time power-up. Collecting it hides the pickup and starts a per-object timer, then
 * announces the freeze through the static FreezeTimeStarted event and two dispatched events. When
 * the timer fires, or the game ends while the freeze is still running, endFreezeTime raises
 * FreezeTimeEnded, dispatches TimerSleepEnded and destroys the object. InitPlane creates a single
 * shared overlay object, kept in a static field.
 */
using System;
using UnityEngine;

public class CollectableBonusTime : PowerUpItem
{
	public static event Action FreezeTimeStarted;
	public static event Action FreezeTimeEnded;
	private static GameObject freezePlane;
	public static float FREEZE_TIME_DURATION = 3f;
	
	private Timer bonustimeTimer;
	private Boolean isEnabled;
	private Boolean startedInTutorial;
	
	public static void InitPlane()
	{
		if (freezePlane == null) {
			freezePlane = Instantiate(Resources.Load("PowerUps/FreezePlane")) as GameObject;
		}
	}
	
	public override void Awake()
	{
		GameModule.gameEnded += onGameEnded;
		bonustimeTimer = gameObject.AddComponent<Timer>();
		base.Awake();
	}

	public override void collect(GameObject _collector)
	{
		startedInTutorial = GameModule.isInTutorialMode();
		
		// The duration is the base plus the saved UiFreeze value. For example, 3 plus a saved 2
		// gives a 5-second timer, and the same 5 is sent with TimerSleepStarted.
		bonustimeTimer.setTimer(FREEZE_TIME_DURATION + SaveManager.loadValueInt("UiFreeze"),endFreezeTime,false);
		GetComponentInChildren<Renderer>().enabled = false;
		Lantalin.dispatchEvent(new FloatPEventObject(PEvent.TimerSleepStarted, FREEZE_TIME_DURATION + SaveManager.loadValueInt("UiFreeze")));
		
		// Marks the freeze as running so that onGameEnded only ends it while the timer is still
		// pending.
		isEnabled = true;
		
		if (FreezeTimeStarted != null) {
			FreezeTimeStarted();
		}
		
		Lantalin.dispatchEvent(new EffectTextPEventObject(PEvent.EffectText, "FREEZE TIME", FontColor.Gold, 1f, FAlign.CENTER, FAlign.CENTER, EffectTextStyle.Default, Constants.EFFECT_PRIORITY_POWERUP));
		base.collect(gameObject);
	}
	
	private void onGameEnded()
	{
		if (isEnabled) {
			endFreezeTime();
		}
	}
	
	private void endFreezeTime()
	{
		isEnabled = false;
		
		if (FreezeTimeEnded != null) {
			FreezeTimeEnded();
		}
		
		Lantalin.dispatchEvent(new PEventObject(PEvent.TimerSleepEnded));
		Destroy(this.gameObject);
	}
	
	private void OnDestroy()
	{
		// Removes the static subscription so that a later game end does not reach this destroyed
		// pickup.
		GameModule.gameEnded -= onGameEnded;
	}
}
