using UnityEngine;

/// <summary>
/// Destroys its object dieDelay seconds after Awake, not counting time spent paused.
/// </summary>
public class DieWithDelayComponent : MonoBehaviour
{
	public float dieDelay = 2.0f;
	
	protected float timeToDie = 0.0f;

	protected bool paused = false;

	public void Awake()
	{
		timeToDie = Time.time + dieDelay;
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
			// Moving the deadline forward by each paused frame keeps pause time from using up the
			// delay.
			timeToDie += Time.deltaTime;
			return;
		}

		// when we need to die
		if(Time.time >= timeToDie)
		{
			Destroy(gameObject);
		}
	}
}
