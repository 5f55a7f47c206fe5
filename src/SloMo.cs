/**
 * Provides easy access to making the game run faster or slower.
 * 
 * 
 * Things you should be aware of:
 * 
 * - None of the physics calculations of the game reflect the changes in time flow that happen in game.
 *   - this means that making the game faster or slower can and probably will make the whole game less smooth and/or realistic (because increasing Time.scale makes everything move faster but the whole game still runs at 60FPS, therefore frames would be lost and calculations would be made based on inaccurate information and vice versa for Time.scale < 1)
 *   
 * - Audio and animations sometimes do weird stuff when Time.scale is changed
 * 
 * - This has a global effect on the flow of time!
 * Increasing or decreasing the game speed from this affects the whole game instead of just a part of it. 
 * Just keep that in mind.
 * 
 */

using UnityEngine;
using System;

public static class SloMo
{
	const float SLOW_FACTOR = 10;
	static float newTimeScale;

	static public event Action<float> timeFlowChanged;
	
	public static void toggleSlowMotion()
	{
		// Only an exact time scale of 1 enters slow motion, and only the exact slowed value leaves
		// it, so any other scale makes the toggle do nothing.
		if (Time.timeScale == 1)
		{
			newTimeScale = Time.timeScale/SLOW_FACTOR;
			Time.timeScale = newTimeScale;
			// Adjust fixed delta time according to timescale
			Time.fixedDeltaTime /= SLOW_FACTOR;
			Time.maximumDeltaTime /= SLOW_FACTOR;
		}
		else if (Time.timeScale == newTimeScale)
		{
			Time.timeScale = 1f;
			Time.fixedDeltaTime *= SLOW_FACTOR;
			Time.maximumDeltaTime *= SLOW_FACTOR;
		}
		
		// Subscribers are told the current scale even when the toggle changed nothing.
		if (timeFlowChanged != null)
		{
			timeFlowChanged( Time.timeScale );
		}
	}
}
