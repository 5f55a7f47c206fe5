/*
 * Button that, on release, shrinks back to scale 1, sends the generic ButtonRelease event, then
 * sends its own configured event unless that event's type is None.
 */
using UnityEngine;

public class T2DEventButton : T2DButton{
	
	PEventObject pEventObject;
		
	/// <summary>
	/// Must be called before the first release, since onButtonRelease reads pEventObject.
	/// </summary>
	public void setEvent(PEventObject _pEventObject){
		pEventObject = _pEventObject;
	}
	
	protected override void onButtonRelease ()
	{
		entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.out_elastic, entityScale(), Vector3.one, 0.25f, 0 );
		
		Lantalin.dispatchEvent( new PEventObject( PEvent.ButtonRelease ));
		
		if(pEventObject.m_event != PEvent.None ){
			Lantalin.dispatchEvent(pEventObject);
		}
			
	}
}
