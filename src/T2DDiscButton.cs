/*
 * A state button drawn as a disc of two sprites that announces press, roll and release through
 * Lantalin events and switches to its state on release. createEntity builds the entity in place of
 * setEntity, and OnDestroy frees both sprites before handing on to the base cleanup.
 */
using UnityEngine;

public class T2DDiscButton : T2DStateButton {
	
	private int discBackgroundSpriteId= -1;
	private int discOrnamentSpriteId= -1;
	
	public void createEntity ( Vector3 _position ) {
		entityId = entityEngine.addEntity();
		entityEngine.initEntityLogic( entityId, this );

		Vector3 centerPosition = Vector3.zero;
		Vector3 centerButtonDiff = Vector3.up * 50;
		Vector3 centerPivotDiff = Vector3.zero;

		// The background sits 50 units above the entity origin and draws beneath the ornament,
		// which sits at the origin with order 3.
		discBackgroundSpriteId = spriteEngine.addSprite( centerPosition + centerPivotDiff + centerButtonDiff, 
			T2DSpriteFrames.getFrame(T2DSpriteFrames.DiscBackground) );
		spriteEngine.setSpriteOrder( discBackgroundSpriteId,
			1,
			false );
		discOrnamentSpriteId = spriteEngine.addSprite( centerPosition,
			T2DSpriteFrames.getFrame(T2DSpriteFrames.DiscOrnament) );
		spriteEngine.setSpriteOrder( discOrnamentSpriteId,
			3,
			false );
		entityEngine.addEntitySprite( entityId, discBackgroundSpriteId, spriteEngine );
		entityEngine.addEntitySprite( entityId, discOrnamentSpriteId, spriteEngine );
		
		// Hidden at visual scale zero until tweened in; touch uses a circle of half the background
		// frame's width at physical scale 0.75.
		entityEngine.setEntityVisualScale( entityId, 0 );
		entityEngine.setEntityPhysicalScale( entityId, 0.75f );
		entityEngine.setEntityTouchCircle( entityId, T2DSpriteFrames.getFrame(T2DSpriteFrames.DiscBackground).width * 0.5f, true );
		setPosition(_position);
	}
	
	/// <summary>
	/// entityId is set to -1 here so the base OnDestroy skips a second removeEntity. createEntity
	/// does not set buttonSpriteId, so it stays -1 and the base skips that sprite too.
	/// </summary>
	public override void OnDestroy () {
		StopAllCoroutines();
		entityEngine.removeEntityTweens( entityId );
		entityEngine.removeEntity( entityId );
		entityId = -1;
		
		if( discBackgroundSpriteId != -1 ) {
			spriteEngine.removeSprite( discBackgroundSpriteId );
			discBackgroundSpriteId = -1;
		}
		if( discOrnamentSpriteId != -1 ) {
			spriteEngine.removeSprite( discOrnamentSpriteId );
			discOrnamentSpriteId = -1;
		}
		base.OnDestroy();
	}
	
	public override void handleTouch( TouchEventType _type, bool _started, int _touchId ) {
		// Only isExiting is checked here, so cooldown and setDisabled have no effect on this
		// button. During a screen drag, any event from a touch that began inside reports a release
		// outside and returns the disc to lastSetScale.
		if( isExiting ) return;
		
		if( disabledByDrag && _started ) {
			Lantalin.dispatchEvent( new PEventObject( PEvent.DiscButtonReleaseOutside ));
			entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.out_elastic, entityScale(), lastSetScale , 0.25f, 0 );
			return;
		}
		
		switch( _type ) {
			case TouchEventType.press:
				entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.out_elastic, entityScale(), lastSetScale * 1.1f, 0.25f, 0 );
				Lantalin.dispatchEvent( new PEventObject( PEvent.DiscButtonPress ));
				break;
				
			case TouchEventType.rollIn:
				if( _started ) {
					Lantalin.dispatchEvent( new PEventObject( PEvent.DiscButtonPress ));
					entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.out_elastic, entityScale(), lastSetScale * 1.1f, 0.25f, 0 );
				}
				break;
				
			case TouchEventType.releaseOutside:
			case TouchEventType.rollOut:
				if( _started ) {
					Lantalin.dispatchEvent( new PEventObject( PEvent.DiscButtonReleaseOutside ));
					entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.out_elastic, entityScale(), lastSetScale, 0.25f, 0 );
				}
				break;
			// A release switches state directly, with no onButtonRelease call and no cooldown.
			case TouchEventType.release:
				if( _started && !disabledByDrag ) {
					Lantalin.dispatchEvent( new PEventObject( PEvent.DiscButtonRelease));
					Lantalin.instance.changeStateTo( state );
				}
				break;
		
		}
		
		
	}
}
