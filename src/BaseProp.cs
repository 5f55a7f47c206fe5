/*
 * Turns a prop's death into a static PropDestroyed notification, so listeners can hear about any
 * prop without holding a reference to it.
 */
using UnityEngine;


// holds data about every prop in a particular level
public class BaseProp : MonoBehaviour
{
	public delegate void PropDestroyedClassDispatcher( BaseProp prop );
	public static event PropDestroyedClassDispatcher PropDestroyed;	
	
	public delegate void PropDyingDispatcher();
	public event PropDyingDispatcher PropDying;
	
	void Awake()
	{
		PropDying += OnPropDying;
	}
	

	public void die()
	{		
		// A "die" message, such as the one AbstractHealth broadcasts, also lands here. It fires
		// PropDying, which the handler added in Awake forwards.
		PropDying();

	}
	
	private void OnPropDying()
	{
		PropDestroyed(this);
	}
	
	private void OnDestroy()
	{
		PropDying -= OnPropDying;
	}
}
