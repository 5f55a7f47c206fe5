/*
 * Button that, on release, shrinks back to scale 1, sends ButtonRelease and asks Lantalin to
 * change to the stored state, which defaults to Menu.
 */
using UnityEngine;

public class T2DStateButton : T2DButton {
	
	protected LantalinState state = LantalinState.Menu;
	
	public void setStateTo(LantalinState _state){
		state = _state;
	}
	
	protected override void onButtonRelease ()
	{
		entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.out_elastic, entityScale(), Vector3.one, 0.25f, 0 );
		
		Lantalin.dispatchEvent( new PEventObject( PEvent.ButtonRelease ));
		Lantalin.instance.changeStateTo( state );
		
	}
}
