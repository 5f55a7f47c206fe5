/*
 * Breakable pickup that, while CoinSpawner allows coins, scatters ten pooled breakCoin objects
 * with an explosion impulse and raises coinPickedUp with its value.
 */
using UnityEngine;
using System;

public class CollectableCoinExploder : CollectableItem
{
	static public event Action<int> coinPickedUp;
	
	[SerializeField] int coinValue;
	
	/// <summary>
	/// Collect the specified _collector.
	/// </summary>
	/// <param name="_collector">Collector.</param>
	override public void collect( GameObject _collector )
	{
		if ( CoinSpawner.areCoinsAllowed )
		{
			int numberOfCoins = 10;
			// Coins burst from height 6 above the item's ground position.
			Vector3 origin = new Vector3( base.gameObject.transform.position.x, 6, base.gameObject.transform.position.z );

			for ( int i = 0; i < numberOfCoins; i++ )
			{
				// A random yaw of 10 to 900 degrees and a distance of 0.1 to 1 place each coin
				// around the origin.
				Vector3 coinPosition = origin + (Quaternion.Euler( new Vector3( 0, UnityEngine.Random.Range( 1f, 90f ) * 10f, 0 ) ) * Vector3.forward * UnityEngine.Random.Range( 0.1f, 1.0f ));
				GameObject coin = PropBreakPool.borrow( "breakCoin", coinPosition, Quaternion.identity );
				coin.rigidbody.AddExplosionForce( 15.0f, origin, 30.0f, 2.0f, ForceMode.Impulse );
			}
			
			if ( coinPickedUp != null )
			{
				coinPickedUp( coinValue );
			}
		}
		// The item is destroyed whether or not coins were allowed.
		Destroy( gameObject );
	}
}
