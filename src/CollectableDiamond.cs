/*
 * Power-up that grants coinCount coins, doubled under Coindoubler, shows the amount as EXTRA COINS
 * text, and spawns a coin explosion.
 */
using UnityEngine;
using P31;

public class CollectableDiamond : PowerUpItem
{

	[SerializeField] private int coinCount;

	override public void collect( GameObject _collector )
	{
		if ( SaveManager.loadValueBool( "Coindoubler" ) )
		{
			coinCount *= 2;
		}

		Lantalin.dispatchEvent( new CoinPEventObject( PEvent.CoinsReceived, coinCount, true, false ) );
		Lantalin.dispatchEvent( new EffectTextPEventObject( PEvent.EffectText, "EXTRA COINS\n$" + coinCount, FontColor.Gold, 1f, FAlign.CENTER, FAlign.CENTER, EffectTextStyle.Default, Constants.EFFECT_PRIORITY_POWERUP ) );
		Vector3 position = transform.position;
		position.y += 4;
		T3D.instantiate("CoinExplosion", position );
		
		Destroy( gameObject );
		// Destroy only takes effect after this frame, so base.collect still runs here.
		base.collect( _collector );
	}

}
