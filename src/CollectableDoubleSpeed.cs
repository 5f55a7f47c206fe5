using UnityEngine;
using System;

using P31;

public class CollectableDoubleSpeed : PowerUpItem
{
	public const int DOUBLE_SPEED_LENGTH = 5;
	/// <summary>
	/// Static, so isActive reports whether any double speed pickup is running, not this instance.
	/// </summary>
	static bool isEnabled = false;
	/// <summary>
	/// The pickup collected last; only its end ends the shared bonus.
	/// </summary>
	static CollectableDoubleSpeed latest;
	public static event Action BonusSpeedStarted;
	public static event Action BonusSpeedEnded;

	Renderer m_renderer;
	Timer bonusSpeedTimer;

	public override void Awake()
	{
		GameModule.gameEnded += onGameEnded;
		GameModule.exitGame += onGameEnded;
		CollectableBonusTime.FreezeTimeStarted += onTimeStop;
		CollectableBonusTime.FreezeTimeEnded += onTimeResume;
		
		m_renderer = GetComponentInChildren<Renderer>();
		bonusSpeedTimer = gameObject.AddComponent<Timer>();
		
		base.Awake();
	}
	
	override public void collect( GameObject _collector )
	{
		if (BonusSpeedStarted != null)
		{
			BonusSpeedStarted();
		}
		
		isEnabled = true;
		latest = this;
		
		Lantalin.dispatchEvent( new EffectTextPEventObject( PEvent.EffectText, "DOUBLE SPEED", FontColor.Gold, 1f, FAlign.CENTER, FAlign.CENTER, EffectTextStyle.Default, Constants.EFFECT_PRIORITY_POWERUP ) );
		Lantalin.dispatchEvent(new PEventObject(PEvent.DoubleSpeedStarted));
		
		// The saved upgrade level adds whole seconds, e.g. level 2 gives 5 + 2 = 7 seconds; a
		// missing key reads back as the library default.
		bonusSpeedTimer.setTimer( DOUBLE_SPEED_LENGTH + SaveManager.loadValueInt( "UiCoffee" ), endBonusSpeed );
		
		// Plane renderer is turned off so that the powerup cannot be picked up again when the timer is already running
		m_renderer.enabled = false;
		base.collect( _collector );
	}
	
	static public bool isActive()
	{
		return isEnabled;
	}
	
	void onTimeStop()
	{
		// Freeze events reach every instance, including uncollected ones, so only the running
		// timer is paused.
		if (isEnabled)
		{
			bonusSpeedTimer.pause();
		}
	}
	
	void onTimeResume()
	{
		if (isEnabled)
		{
			bonusSpeedTimer.resume();
		}
	}
	
	void onGameEnded()
	{
		if (isEnabled)
		{
			endBonusSpeed();
		}
	}
	
	void endBonusSpeed()
	{
		// An earlier pickup's end leaves the bonus to the one collected after it.
		if (latest == this)
		{
			isEnabled = false;
			if (BonusSpeedEnded != null)
			{
				BonusSpeedEnded();
			}
			Lantalin.dispatchEvent( new PEventObject( PEvent.DoubleSpeedEnded ) );
		}
		// The object carries the timer, so it must stay alive until the bonus ends and is
		// destroyed only here.
		Destroy( gameObject );
	}
	
	/// <summary>
	/// Unsubscribing from the static events here stops destroyed instances from receiving
	/// callbacks.
	/// </summary>
	void OnDestroy()
	{
		CollectableBonusTime.FreezeTimeStarted -= onTimeStop;
		CollectableBonusTime.FreezeTimeEnded -= onTimeResume;
		GameModule.gameEnded -= onGameEnded;
		GameModule.exitGame -= onGameEnded;
	}
}
