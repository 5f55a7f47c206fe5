/*
 * Power-up base that dispatches ActivatePoweUp before disabling colliders: true from collect,
 * false from collectNoSpeedUp.
 */
using UnityEngine;

public class PowerUpItem : CollectableItem
{
	
	override public void collect( GameObject _collector )
	{
		Lantalin.dispatchEvent( new BoolPEventObject( PEvent.ActivatePoweUp, true ) );
		base.collect( _collector );
	}
	
	protected void collectNoSpeedUp( GameObject _collector )
	{
		Lantalin.dispatchEvent( new BoolPEventObject( PEvent.ActivatePoweUp, false ) );
		base.collect( _collector );
	}
}
