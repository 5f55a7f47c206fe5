/*
 * Makes the player speed up gradually after it starts moving, and resets that when it stops or
 * attacks. A start-moving event launches a coroutine that waits, then tweens PlayerSpeed's
 * sprintingModifier from 1 up to a maximum. Stopping or attacking cancels both the wait and the
 * tween and sets the modifier back to 1. isSpeedingUp ensures that only one ramp runs at a time.
 */
using System.Collections;
using UnityEngine;

public class PlayerSprint : MonoBehaviour
{
	
	PlayerCharacter character;
	PlayerMovement movement;
	PlayerSpeed speedController;

	bool isSpeedingUp;
	
	public void Awake()
	{
		character = GetComponent<PlayerCharacter>();
		movement = GetComponent<PlayerMovement>();
		speedController = GetComponent<PlayerSpeed>();

		// Removing each handler before adding it keeps it from being subscribed twice.
		character.attackEvent -= stopRun;
		character.attackEvent += stopRun;

		movement.startMovingEvent -= startSpeedingUp;
		movement.startMovingEvent += startSpeedingUp;

		movement.stopMovingEvent -= stopRun;
		movement.stopMovingEvent += stopRun;
	}
	
	public void OnDestroy()
	{
		character.attackEvent -= stopRun;
		movement.startMovingEvent -= startSpeedingUp;
		movement.stopMovingEvent -= stopRun;

		character = null;
		movement = null;
		speedController = null;
	}
	
	/// <summary>
	/// With the defaults, after 0.75 s the modifier rises from 1 to 1.8 over 1 s.
	/// </summary>
	IEnumerator freeRunning( float _initialDelay = 0.75f, float _maximum = 1.8f, float _increaseDuringTime = 1f )
	{
		yield return new WaitForSeconds( _initialDelay );
		
		Hashtable parameters = new Hashtable();
		parameters.Add( "from", 1f );
		parameters.Add( "to", _maximum );
		parameters.Add( "time", _increaseDuringTime );
		parameters.Add( "onupdate", "updateSpeed" );
		parameters.Add( "oncomplete", "setFinalSpeed" );
		parameters.Add( "oncompleteparams", _maximum );
		// The ramp runs in real time, so a changed time scale does not stretch it.
		parameters.Add( "ignoretimescale", true );
		// The name lets setFinalSpeed and stopRun stop this tween alone.
		parameters.Add( "name", "speed" );
		iTween.ValueTo( gameObject, parameters );
	}
	
	void setFinalSpeed( float _finalSpeedMultiplier )
	{
		speedController.sprintingModifier = _finalSpeedMultiplier;
		iTween.Stop( gameObject, "speed" );
	}
	
	void updateSpeed( float _newSpeed )
	{
		speedController.sprintingModifier = _newSpeed;
	}
	
	void stopRun()
	{
		if (!isSpeedingUp)
		{
			return;
		}
		
		isSpeedingUp = false;
		// This also cancels a ramp that is still in its initial delay.
		StopAllCoroutines();
		iTween.Stop( gameObject, "speed" );
		speedController.sprintingModifier = 1f;
	}
	
	void startSpeedingUp()
	{
		if (!isSpeedingUp)
		{
			StartCoroutine( freeRunning() );
		}
		isSpeedingUp = true;
	}
}
