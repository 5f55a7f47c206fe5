/*
 * Destroys its object time seconds after Awake, through a delayed Invoke of the private destroy
 * method.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour {

	[SerializeField]
	private float time;

	private void Awake()
	{
		Invoke("destroy", time);
	}

	private void destroy()
	{
		Destroy(gameObject);
	}
}
