using UnityEngine;

/// <summary>
/// Turns off this object's collider and renderer, if present, and leaves the object active.
/// </summary>
public class DisableOnCollision : MonoBehaviour 
{
	private void disableOnCollision()
	{
		if(collider != null)
		{
			collider.enabled = false;
		}
		if(gameObject.renderer != null)
		{
			renderer.enabled = false;
		}
	}
}
