/*
 * Calls collect, passing this object, on any CollectableItem whose collider enters this trigger.
 */
using UnityEngine;

public class CoinCollector : MonoBehaviour
{
	
	void OnTriggerEnter( Collider c )
	{
		CollectableItem item = c.GetComponent<CollectableItem>();
		if (item != null)
		{
			item.collect( gameObject );
		}
	}

}
