/*
 * Base pickup that caches all child colliders on Awake and turns them off on collect, so the item
 * cannot be hit again.
 */
using UnityEngine;

public class CollectableItem : MonoBehaviour
{
	
	Collider[] colliders;
	
	virtual public void Awake()
	{
		colliders = transform.GetComponentsInChildren<Collider>();
	}
	
	virtual public void collect( GameObject _collector )
	{
		disableColliders();
	}
	
	void disableColliders()
	{
		foreach (Collider collider in colliders)
		{
			collider.enabled = false;
		}
	}
	
	void OnPrepareScene()
	{
		Destroy( gameObject );
	}
	
}
