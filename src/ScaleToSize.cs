using UnityEngine;

/// <summary>
/// After an optional start delay, shrinks or grows spriteObject's scale at a steady rate until its
/// x scale passes targetScale.
/// </summary>
public class ScaleToSize : MonoBehaviour 
{
	public GameObject spriteObject;
	public float startScaleAfter = 0f;
	private bool scaleBigger = false;	
	public float scaleTime = 2.0f;
	public float targetScale = 0.5f;
	private Vector3 sizeStep;
	private Vector3 originalScale;
	private float startTime;
	
	protected bool paused = false;
	
	public void Awake()
	{
		originalScale = spriteObject.transform.localScale;
		// Rate per second. An original scale of 1 and scaleTime 2 give 0.5 per second, so
		// shrinking to 0.5 takes about 1 s.
		sizeStep = originalScale/scaleTime;
		if(targetScale > 1f)
			scaleBigger = true;
		
	}
	
	public void Start()
	{
		startTime = Time.time + startScaleAfter;
	}

	public void Update() 
	{
		if( paused )
		{
			return;
		}
		if( Time.time < startTime )
		{
			return;
		}
		
		if(!scaleBigger)
		{
			if(spriteObject.transform.localScale.x > targetScale)
			{
				// Delta is capped at 0.3 s so a long frame cannot cause a large jump. The last
				// step can overshoot the target slightly.
				spriteObject.transform.localScale -= sizeStep * Mathf.Clamp(Time.deltaTime, 0f, 0.3f);
			}
		}
		else
		{
			if(spriteObject.transform.localScale.x < targetScale)
			{
				spriteObject.transform.localScale += sizeStep * Mathf.Clamp(Time.deltaTime, 0f, 0.3f);
			}
		}
	}
	
	public void OnPauseGame()
	{
		paused = true;
		startTime += Time.deltaTime;
	}
	
	public void OnResumeGame()
	{
		paused = false;
	}
}
