/*
 * Replaces a prop's break effect with a burst of pooled coins when coins have been enabled and a
 * shared shuffle bag draws true. Otherwise it falls back to the base break effect. InitCoinShuffle
 * builds the bag once, with four true entries and one false.
 */
using UnityEngine;
using System;

public class CustomFileCabinetBreakEffect : PropBreakEffect
{
	private static bool coinsAllowed = false;
	
	private static ShuffleBag<bool> isCoin = null;
	
	public override void die()
	{
		// coinsAllowed is tested first, so the bag is only read once coins are enabled. By then,
		// InitCoinShuffle must have built it.
		if( coinsAllowed && isCoin.getNext() ) {
			int coinCount = UnityEngine.Random.Range(2, 6);
			Vector3 exploPosition = new Vector3(gameObject.transform.position.x, 5.5f, gameObject.transform.position.z);
			Vector3 coinPosition;
			for(int i = 0; i < coinCount; ++i) {
				// Each coin gets a random yaw around the burst point and an offset of 0.1 to 1
				// unit before the impulse pushes it outward.
				coinPosition = exploPosition + Quaternion.Euler(0, UnityEngine.Random.Range(1f, 90f) * 10f, 0) * Vector3.forward * UnityEngine.Random.Range(0.1f, 1f);
				GameObject propPooledGameObject = PropBreakPool.borrow("breakCoin", coinPosition, Quaternion.identity);
				propPooledGameObject.rigidbody.AddExplosionForce(10.0f, exploPosition, 30.0f, 2, ForceMode.Impulse);
			}
		}
		else {
			base.die();
		}
	}
	
	public static void enableCoins()
	{
		coinsAllowed = true;
	}
	
	public static void InitCoinShuffle()
	{
		if (isCoin == null) {
			isCoin = new ShuffleBag<bool>(5);
			isCoin.Add(true, 4); //80% true
			isCoin.Add(false, 1); // 20% false
			isCoin.shuffleAll();
		}
	}
}
