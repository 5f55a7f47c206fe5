using UnityEngine;

/// <summary>
/// Deactivates its object and children disableDelay seconds after each enable, not counting time
/// spent paused.
/// </summary>
public class DisableWithDelayComponent : MonoBehaviour
{
	public float disableDelay = 2.0f;
	
	protected float timeToDisable = 0.0f;

	protected bool paused = false;
	
	public void OnEnable()
	{
		// Restarts here on every enable, so a reactivated object gets the full delay again.
		timeToDisable = Time.time + disableDelay;
		paused = false;
	}
	
	public void OnPauseGame()
	{
		paused = true;
	}
	
	public void OnResumeGame()
	{
		paused = false;
	}
	
	void Update()
	{
		if(paused)
		{
			timeToDisable += Time.deltaTime;
			return;
		}
		
		// when we need to disable
		if(Time.time >= timeToDisable)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
