using UnityEngine;

public class DieAfter : MonoBehaviour
{
	private float m_dieTime;

	public float m_aliveTime = 0.3f;

	// Use this for initialization
	void Start ()
	{
		// Compares game time, so the lifetime stretches or shrinks with the time scale.
		m_dieTime = Time.time + m_aliveTime;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( Time.time > m_dieTime )
		{
			Destroy( gameObject );
		}
	}
}
