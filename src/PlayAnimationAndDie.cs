using UnityEngine;

/// <summary>
/// Plays an animation clip on a target object, then destroys this object when the clip's length has
/// elapsed, adding any time spent paused.
/// </summary>
public class PlayAnimationAndDie : MonoBehaviour 
{
	public GameObject m_gameObject;
	public AnimationClip m_animation;
	
	protected bool m_paused;
	protected float m_pausedTime;
	protected float m_timeToDie;

	public void OnPauseGame()
	{
		m_paused = true;
		m_pausedTime = Time.time;
	}
	
	public void OnResumeGame()
	{
		// Pushes the deadline back by the whole paused interval.
		m_timeToDie += Time.time - m_pausedTime;
		m_paused = false;
	}
	
	// Use this for initialization
	void Start () 
	{
		if(m_gameObject != null && m_animation != null)
		{
			m_gameObject.animation.Play(m_animation.name);
			// Without a target or clip, m_timeToDie stays 0, so the first Update after time passes
			// zero destroys the object.
			m_timeToDie = Time.time+ m_gameObject.animation[m_animation.name].length;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_paused)
		{
			return;
		}

		if(m_timeToDie < Time.time)
		{
			Destroy (gameObject);
		}
	}
}
