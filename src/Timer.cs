/*
 * Countdown component whose Update subtracts ConstantTime.deltaTime and, when timeLeft reaches
 * zero, calls its listener, optionally restarting with the last wait. setTimer replaces the
 * listener and starts the count. pause and resume stop and restart the countdown, and are also
 * hooked to the game's pause and resume events. destroy, also run from OnDestroy, unhooks those
 * events and stops the timer.
 */
using UnityEngine;
using System;

public class Timer : MonoBehaviour
{
	
	public float timeLeft { get; private set; }
	public bool running { get; private set; }
	public bool isLooping = false;
	
	bool paused = false;
	float lastTimerWait;
	
	int timerSetOnFrame = 0;
	
	public event Action timerReachedZero;

	public void Awake()
	{
		paused = false;
		running = false;
		GameModule.gamePaused += pause;
		GameModule.gameResumed += resume;
	}
	
	public void Update()
	{
		if (paused)
		{
			return;
		}
		
		if (!running)
		{
			return;
		}
		
		timeLeft -= ConstantTime.deltaTime;
		
		if (timeLeft <= 0)
		{
			running = false;
			
			if (timerReachedZero != null)
			{
				timerReachedZero();
			}
			
			// If the listener called setTimer in this frame, the frame numbers match, so neither
			// branch runs and the new timer stays set.
			if (Time.frameCount != timerSetOnFrame &&
				isLooping == false)
			{
				timerReachedZero = null;
			}
			else if (Time.frameCount != timerSetOnFrame &&
				isLooping)
			{
				timeLeft = lastTimerWait;
				running = true;
			}
		}
	}
	
	public void resetClear()
	{
		timerReachedZero = null;
		isLooping = false;
		running = false;
		paused = false;
	}
	
	public void setTimer( float _timerWait, Action _eventListener, bool _autoLoop = false )
	{
		timerSetOnFrame = Time.frameCount;
		
		// Clearing first leaves exactly this one listener.
		timerReachedZero = null;
		timerReachedZero += _eventListener;
		
		timeLeft = _timerWait;
		lastTimerWait = _timerWait;
		isLooping = _autoLoop;
		
		running = true;
	}
	
	public void pause()
	{
		paused = true;
	}
	
	public void resume()
	{
		paused = false;
	}
	
	public void destroy()
	{
		GameModule.gamePaused -= pause;
		GameModule.gameResumed -= resume;
		running = false;
		timerReachedZero = null;
	}
	
	public void OnDestroy ()
	{
		destroy();
	}
	
	
}
