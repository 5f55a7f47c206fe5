using UnityEngine;

/// <summary>
/// Power-up pickup that forces frenzy mode and shows a centred "PARTY TIME" text event.
/// </summary>
public class CollectableFrenzy : PowerUpItem
{
	public override void collect ( GameObject _collector )
	{
		Frenzy.ForceFrenzyEnter();
		Lantalin.dispatchEvent( new EffectTextPEventObject( PEvent.EffectText, "PARTY TIME", FontColor.Gold,1.0f,FAlign.CENTER,FAlign.CENTER,EffectTextStyle.Default,Constants.EFFECT_PRIORITY_POWERUP));
		// Destroy is deferred to the end of the frame, so base.collect still runs on a live
		// object.
		Destroy( gameObject );
		base.collect( _collector );
	}
}
