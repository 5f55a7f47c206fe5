using UnityEngine;

/// <summary>
/// On start, sets each flagged local Euler angle to a random value in 0..360 and keeps the other
/// angles as they were.
/// </summary>
public class RandomRotation : MonoBehaviour
{
	public GameObject m_spriteObject;
    
	public bool rotateX;
	public bool rotateY;
	public bool rotateZ;
	
	void Start ()
	{
		if(m_spriteObject == null)
		{
			// With no target assigned, this object itself is rotated.
			m_spriteObject = gameObject;	
		}
		float randomX = m_spriteObject.transform.localEulerAngles.x;
		float randomY = m_spriteObject.transform.localEulerAngles.y;
		float randomZ = m_spriteObject.transform.localEulerAngles.z;
	
	
		if(rotateX)
		{
			randomX = Random.Range(0f, 360f);
		}
		if(rotateY)
		{
			randomY = Random.Range(0f, 360f);
		}
		if(rotateZ)
		{
			randomZ = Random.Range(0f, 360f);;
		}
		m_spriteObject.transform.localEulerAngles = new Vector3(randomX, randomY, randomZ);
	}
}
