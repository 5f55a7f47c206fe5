using UnityEngine;
using System;

using P31;

public class CollectableDoublePoints : PowerUpItem
{
	public const int DOUBLE_POINTS_LENGTH = 5;
	/// <summary>
	/// Static, so the state is shared by all double points pickups.
	/// </summary>
	static bool isEnabled = false;
	/// <summary>
	/// The pickup collected last; only its end ends the shared bonus.
	/// </summary>
	static CollectableDoublePoints latest;
	public static event Action DoublePointsStarted;
	public static event Action DoublePointsEnded;

	Renderer m_renderer;
	Timer doublePointsTimer;

	public override void Awake()
	{
		GameModule.gameEnded += onGameEnded;
		GameModule.exitGame += onGameEnded;
		CollectableBonusTime.FreezeTimeStarted += onTimeStop;
		CollectableBonusTime.FreezeTimeEnded += onTimeResume;
		
		m_renderer = this.GetComponentInChildren<Renderer>();
		doublePointsTimer = gameObject.AddComponent<Timer>();
		
		base.Awake();
	}
	
	override public void collect( GameObject _collector )
	{
		if ( DoublePointsStarted != null )
		{
			DoublePointsStarted();
		}
		
		isEnabled = true;
		latest = this;
		
		Lantalin.dispatchEvent( new EffectTextPEventObject( PEvent.EffectText, "DOUBLE SCORE", FontColor.Gold, 1f, FAlign.CENTER, FAlign.CENTER, EffectTextStyle.Default, Constants.EFFECT_PRIORITY_POWERUP ) );
		Lantalin.dispatchEvent( new PEventObject( PEvent.DoublePointsStarted ) );
		
		// Fixed 5 second length with no saved bonus, unlike double speed.
		doublePointsTimer.setTimer( DOUBLE_POINTS_LENGTH, endDoublePoints );
		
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
		if (isEnabled)
		{
			doublePointsTimer.pause();
		}
	}
	
	void onTimeResume()
	{
		if (isEnabled)
		{
			doublePointsTimer.resume();
		}
	}
	
	/// <summary>
	/// Ending early on game end or exit keeps the static flag from staying true into the next game.
	/// </summary>
	void onGameEnded()
	{
		if (isEnabled)
		{
			endDoublePoints();
		}
	}
	
	void endDoublePoints()
	{
		// An earlier pickup's end leaves the bonus to the one collected after it.
		if (latest == this)
		{
			isEnabled = false;
			if (DoublePointsEnded != null)
			{
				DoublePointsEnded();
			}
			Lantalin.dispatchEvent( new PEventObject( PEvent.DoublePointsEnded ) );
		}
		// Destroying the object also destroys its timer, which unsubscribes the timer from the
		// pause events.
		Destroy( gameObject );
	}
	
	void OnDestroy()
	{
		CollectableBonusTime.FreezeTimeStarted -= onTimeStop;
		CollectableBonusTime.FreezeTimeEnded -= onTimeResume;
		GameModule.gameEnded -= onGameEnded;
		GameModule.exitGame -= onGameEnded;
	}
}
