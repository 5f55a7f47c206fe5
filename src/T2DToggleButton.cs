/*
 * A two-state button: each release announces ButtonToggle, dispatches the event tied to its
 * current state, plays an elastic scale tween, and then flips its state and frame. It starts in
 * the on state. setToggle changes the frame and state without dispatching anything.
 */
using UnityEngine;

public class T2DToggleButton : T2DButton, T2DEntity {
	
	private bool toggle = true;
	
	private T2DSpriteFrame frameOn, frameOff;
	
	private PEventObject pEventWhenOn, pEventWhenOff;
	
	public T2DToggleButton() : base() {
		
	}
	
	
	public void setEvents(PEventObject _pEventWhenOn, PEventObject _pEventWhenOff) {
		pEventWhenOn = _pEventWhenOn;
		pEventWhenOff = _pEventWhenOff;
	}
	
	public void setEntity(T2DSpriteFrame _frameOn, T2DSpriteFrame _frameOff) {
		frameOn = _frameOn;
		frameOff = _frameOff;
        setEntity(_frameOn);
	}
	
	public void setToggle(bool _isToggled) {
		
		if(_isToggled) {
			spriteEngine.setSpriteFrame(buttonSpriteId, frameOn);
		}
		else {
			spriteEngine.setSpriteFrame(buttonSpriteId, frameOff);
		}
		
		toggle = _isToggled;
		
	}

	
	protected override void onButtonRelease() {
		
		Lantalin.dispatchEvent( new PEventObject(PEvent.ButtonToggle) );
		
		// Events set to PEvent.None are not sent. setEvents must run before the first release,
		// because a null event throws here.
		if(toggle && pEventWhenOn.m_event != PEvent.None){
			Lantalin.dispatchEvent( pEventWhenOn );
		}
		
		if(!toggle && pEventWhenOff.m_event != PEvent.None){
			Lantalin.dispatchEvent( pEventWhenOff );
		}
		
		entityEngine.addEntityTween(entityId,TweenProperty.scale,TweenStyle.out_elastic,entityScale(), Vector3.one,0.25f);

		// Flipping after the dispatch makes the event sent match the state shown when pressed, so
		// a button that is on sends pEventWhenOn and then turns off.
		setToggle(!toggle);
		
	}
	
	
}
