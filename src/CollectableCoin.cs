/*
 * Coin pickup that reports its value, doubled under the saved Coindoubler flag, as a CoinsReceived
 * event and through coinPickedUp, spawns a CoinExplosion effect, then destroys itself.
 */
using UnityEngine;
using System;

public class CollectableCoin : CollectableItem
{
	static public event Action<int> coinPickedUp;
	
	[SerializeField] int coinValue;
	
	/// <summary>
	/// Collect the specified _collector.
	/// </summary>
	/// <param name="_collector">Collector.</param>
	override public void collect( GameObject _collector )
	{
		if (SaveManager.loadValueBool( "Coindoubler" ))
		{
			coinValue *= 2;
		}
		
		Lantalin.dispatchEvent( new CoinPEventObject( PEvent.CoinsReceived, coinValue, true, false ) );
		
		Vector3 position = transform.position;
		// The effect appears 4 units above the coin.
		position.y += 4;
		T3D.instantiate( "CoinExplosion", position );

		if (coinPickedUp != null)
		{
			coinPickedUp( coinValue );
		}
		
		Destroy( gameObject );
	}
}
