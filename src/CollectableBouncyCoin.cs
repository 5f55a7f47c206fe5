/*
 * Coin pickup that reports its value, doubled when the saved Coindoubler flag is set, through a
 * CoinsReceived event and its static coinPickedUp event, then destroys itself. CoinPEventObject
 * carries a coin count plus whether the coins were tapped or purchased.
 */
using UnityEngine;
using System;
using P31;

public class CollectableBouncyCoin : CollectableItem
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
		
		// Marked as tapped and not purchased.
		Lantalin.dispatchEvent( new CoinPEventObject( PEvent.CoinsReceived, coinValue, true, false ) );
		
		if (coinPickedUp != null)
		{
			coinPickedUp( coinValue );
		}
		
		Destroy( gameObject );
	}
}

public class CoinPEventObject : PEventObject
{
	public int coinCount;
	public bool tappedCoin;
	public bool purchasedCoins;
	
	public CoinPEventObject( PEvent _event, int _coinCount, bool _tappedCoin, bool _purchasedCoins )
		: base( _event )
	{
		coinCount = _coinCount;
		tappedCoin = _tappedCoin;
		purchasedCoins = _purchasedCoins;
	}
}
