/*
 * Base class for a touchable sprite button built on the shared entity and sprite engines. A
 * subclass calls a setEntity overload to create the entity and its sprite, which start at visual
 * scale zero until a tweenIn variant grows them. handleTouch then animates press and roll feedback
 * and, on release, calls the subclass's onButtonRelease and starts a cooldown. Screen-drag events
 * from T2DContainer set and clear disabledByDrag, so touches are ignored while the menu scrolls.
 * containerPositionChanged moves the entity along with the container, and destroy or OnDestroy
 * unhook the static events and free the entity and sprite.
 */
using UnityEngine;
using System.Collections;

public abstract class T2DButton : MonoBehaviour, T2DEntity, TDEntity, IEntityLogic {
	public int entityId { get; set; }
    public FEntityEngine entityEngine { get; set; }
	protected SpriteEngine spriteEngine;
	
	protected int buttonSpriteId = -1;
	
	protected T2DSpriteFrame frame;
	
	/// <summary>
	/// Set by tweenOut and tweenOutBounce, and nothing in this class sets it back to false, so an
	/// exiting button ignores touches for the rest of its life.
	/// </summary>
	protected bool isExiting = false;
	
	/// <summary>
	/// True from ScreenDragStarted until the next ScreenSwitched, which blocks touches while the
	/// container is scrolling.
	/// </summary>
	protected bool disabledByDrag = false;
	
	protected Vector3 position = Vector3.zero;
	protected Vector3 buttonScale = Vector3.one;
	/// <summary>
	/// Target scale for bounce tweens; setScale and the tweenInBounce variants overwrite it, and
	/// the first setEntity overload uses its x as the physical scale.
	/// </summary>
	protected Vector3 lastSetScale = Vector3.one;
	
	public bool isCoolingDown{get;protected set;}
	protected float cooldownTime = 0f;
	protected bool isDisabled = false;
	
	
	public virtual void Awake(){
		// Static events keep a reference to this button until it is destroyed.
		T2DContainer.ScreenDragStarted += onDragStart;
		T2DContainer.ScreenSwitched	   += onDragEnd;
		
		isCoolingDown = false;
		// Both engines come from the global T2D holder, so Awake must run before setEntity or any
		// tween call uses them.
		entityEngine = T2D.entityEngine;
		spriteEngine = T2D.spriteEngine;
	}
	
	private void onDragStart () {
		disabledByDrag = true;	
	}
	
	private void onDragEnd ( int _screen ) {
		disabledByDrag = false;	
	}
	
	public virtual void setPosition(Vector3 _position){
		position = _position;
		entityEngine.setEntityPosition(entityId, _position);
	}
	
	/// <summary>
	/// Creates the entity, registers this object as its touch logic and attaches one sprite at draw
	/// order 1002, sized to the given width and height. Visual scale starts at zero so the button
	/// stays hidden until a tween grows it, while the touch circle's radius is half the frame
	/// width.
	/// </summary>
	public virtual void setEntity(T2DSpriteFrame _frame, int _height, int _width){
		
		frame = _frame;
		entityId = entityEngine.addEntity();
		entityEngine.initEntityLogic( entityId, this );
		buttonSpriteId = entityEngine.createEntitySprite( entityId, spriteEngine, Vector3.zero, frame );
		spriteEngine.setSpriteOrder(buttonSpriteId, 1002, false);
		spriteEngine.setSpriteDimensions(buttonSpriteId,_width, _height);
		entityEngine.addEntitySprite( entityId, buttonSpriteId, spriteEngine );
		
		entityEngine.setEntityVisualScale( entityId, 0 );
		
		entityEngine.setEntityPhysicalScale( entityId, lastSetScale.x );
		entityEngine.setEntityTouchCircle( entityId, frame.width * 0.5f, true );
		
		
	}
	public virtual void setEntity(T2DSpriteFrame _frame){
		
		frame = _frame;
		entityId = entityEngine.addEntity();
		entityEngine.initEntityLogic( entityId, this );
		buttonSpriteId = entityEngine.createEntitySprite( entityId, spriteEngine, Vector3.zero, frame );
		spriteEngine.setSpriteOrder(buttonSpriteId, 1002, false);
		entityEngine.addEntitySprite( entityId, buttonSpriteId, spriteEngine );
			entityEngine.setEntityVisualScale( entityId, 0 );
		
		entityEngine.setEntityPhysicalScale( entityId, 1f );
		entityEngine.setEntityTouchCircle( entityId, frame.width * 0.5f, true );
		
	}
	/// <summary>
	/// Replaces the drawn sprite with a new frame on the same entity; the touch circle or rectangle
	/// set earlier is left as it was.
	/// </summary>
	public virtual void switchSprite(int _frame, int _width, int _height){
		T2DSpriteFrame newFrame = T2DSpriteFrames.getFrame(_frame);
		spriteEngine.removeSprite(buttonSpriteId);
		buttonSpriteId = entityEngine.createEntitySprite(entityId, spriteEngine, Vector3.zero,newFrame);
		spriteEngine.setSpriteDimensions(buttonSpriteId, _width, _height);
		spriteEngine.setSpriteOrder(buttonSpriteId, 1002, false);
		entityEngine.addEntitySprite(entityId, buttonSpriteId, spriteEngine);
	}
	
	public virtual void setRotation(Vector3 _rotation){
		entityEngine.setEntityRotation(entityId, _rotation);
	}
	public virtual void setScale(Vector3 _scale){
		lastSetScale = _scale;
		buttonScale = _scale;
		entityEngine.setEntityVisualScale(entityId, buttonScale.x);
		entityEngine.setEntityPhysicalScale(entityId, buttonScale.x);
	}
	/// <summary>
	/// Widens the touch rectangle from the current sprite size and keeps the height: a 100 by 40
	/// sprite with multiplier 2 gives a 200 by 40 rectangle.
	/// </summary>
	public virtual void setWideTouchArea(float _widthMultiplier){
		entityEngine.setEntityTouchRect(entityId, new Vector2(spriteEngine.m_sprites[buttonSpriteId].width * _widthMultiplier, spriteEngine.m_sprites[buttonSpriteId].height), true);
	}
	
	/// <summary>
	/// Scales both sides, so the same 100 by 40 sprite with 1.5 gives 150 by 60.
	/// </summary>
	public virtual void setTouchMultiplier (float _multiplier) {
		entityEngine.setEntityTouchRect( entityId, new Vector2( spriteEngine.m_sprites[buttonSpriteId].width * _multiplier, spriteEngine.m_sprites[buttonSpriteId].height * _multiplier ), true );
	}
	
	public virtual void setTouchRectangleSize(Vector2 _rectangleSize){
		entityEngine.setEntityTouchRect(entityId, _rectangleSize, true);
	}
	
	public virtual void setCooldownTime( float _cooldownTime ) {
		cooldownTime = _cooldownTime;
	}
	
	/// <summary>
	/// Disabling darkens the tint to 0.3 grey and re-enabling sets 0.5 grey; handleTouch ignores
	/// every event while isDisabled is true.
	/// </summary>
	public virtual void setDisabled( bool _isDisabled ) {
		isDisabled = _isDisabled;
		Color newTint = Color.white;
		
		if( isDisabled ) {
			newTint = new Color(0.3f,0.3f,0.3f,1f);
		}else{
			newTint = new Color(0.5f,0.5f,0.5f,1f);
		}
		
		entityEngine.setEntityColor( entityId, newTint , true );
	}
	
	/// <summary>
	/// Started after each release; handleTouch drops touches until cooldownTime seconds have
	/// passed.
	/// </summary>
	public virtual IEnumerator activateCooldown () {
		isCoolingDown = true;
		yield return new WaitForSeconds( cooldownTime );
		isCoolingDown = false;
	}
	
	/// <summary>
	/// Unity cannot start a coroutine on an inactive GameObject, so an inactive button skips the
	/// 0.1 second shrink and unhooks and destroys itself at once.
	/// </summary>
	public virtual void destroy(){
		if( gameObject.active ) {
			StartCoroutine(destroyCoroutine());
			
		} else {
			T2DContainer.ScreenDragStarted -= onDragStart;
			T2DContainer.ScreenSwitched -= onDragEnd;
			
			T2DContainer.unRegisterContainerListener(this);
			Destroy(this);
		}
		
	}
	
	protected virtual IEnumerator destroyCoroutine () {
		tweenOut();
		yield return new WaitForSeconds(0.1f);

		T2DContainer.ScreenDragStarted -= onDragStart;
		T2DContainer.ScreenSwitched -= onDragEnd;

		T2DContainer.unRegisterContainerListener(this);
		Destroy(this);
	}
	
	/// <summary>
	/// Resetting the ids to -1 makes a repeated call skip the engine removals; T2DDiscButton calls
	/// this after freeing its own sprites.
	/// </summary>
	public virtual void OnDestroy(){
		T2DContainer.ScreenDragStarted -= onDragStart;
		T2DContainer.ScreenSwitched -= onDragEnd;
		
		if(entityId != -1){
			entityEngine.removeEntity(entityId);
			entityId = -1;
		}
		
		if(buttonSpriteId != -1){
			spriteEngine.removeSprite(buttonSpriteId);
			buttonSpriteId = -1;
		}
	}
	
	public virtual void handleTouch(TouchEventType _type, bool _started, int _touchId){
		
		// All four guards run before the event type is read, so a cooling, disabled, exiting or
		// drag-blocked button gives no visual feedback either.
		if( isExiting ) return;
		if( isCoolingDown ) return;
		if( isDisabled ) return;
		if( disabledByDrag ) return;
		
		switch (_type) {
		
		case TouchEventType.press :
			entityEngine.addEntityTween(entityId, TweenProperty.scale, TweenStyle.out_elastic, entityScale(), Vector3.one * 1.1f, 0.25f, 0);
		
			break;
			
			case TouchEventType.rollIn :
			
			if(_started) {
				entityEngine.addEntityTween(entityId, TweenProperty.scale, TweenStyle.out_elastic, entityScale(), Vector3.one * 1.1f, 0.25f, 0);

			}
			
			break;
			
			// releaseOutside has no body and falls through to rollOut, so both shrink the button
			// back to scale 1.
			case TouchEventType.releaseOutside :
			
			case TouchEventType.rollOut :
			
			if(_started) {
				entityEngine.addEntityTween(entityId, TweenProperty.scale, TweenStyle.out_elastic, entityScale(), Vector3.one, 0.25f, 0);

			}
			
			break;
			
			case TouchEventType.release :

			// Only a release whose touch began on this button fires the action, and the cooldown
			// starts after onButtonRelease returns.
			if(_started) {
				onButtonRelease();
				StartCoroutine( activateCooldown() );
			}
			
			break;
			
		}

	}
	
	protected abstract void onButtonRelease();
	
	public virtual void tweenIn(){
		entityEngine.removeEntityTweens( entityId );
		entityEngine.addEntityTween(entityId, TweenProperty.scale, TweenStyle.linear, Vector3.zero, Vector3.one, 0.1f, 0);
	}
	
	public virtual void tweenOut(){
		isExiting = true;
		entityEngine.removeEntityTweens( entityId );
		entityEngine.addEntityTween(entityId, TweenProperty.scale, TweenStyle.linear, entityScale(), Vector3.zero, 0.1f, 0);
	}
	
	/// <summary>
	/// Resets lastSetScale to 1, discarding any value from setScale, then grows from zero over 0.25
	/// seconds; tweenInBounceV2 does the same with an elastic 0.45 second tween.
	/// </summary>
	public virtual void tweenInBounce(){
		lastSetScale = new Vector3(1f,1f,1f);
		entityEngine.removeEntityTweens( entityId );
		entityEngine.addEntityTween(entityId, TweenProperty.scale, TweenStyle.out_quad, Vector3.zero, lastSetScale, 0.25f, 0f);
	}
	
	public virtual void tweenInBounceV2(){
		lastSetScale = new Vector3(1f,1f,1f);
		entityEngine.removeEntityTweens( entityId );
		entityEngine.addEntityTween(entityId, TweenProperty.scale, TweenStyle.out_elastic, Vector3.zero, lastSetScale, 0.45f, 0f);
	}
	
	public virtual void tweenOutBounce(){
		isExiting = true;
		lastSetScale = new Vector3(1f,1f,1f);
		entityEngine.removeEntityTweens( entityId );
		entityEngine.addEntityTween(entityId, TweenProperty.scale, TweenStyle.in_out_cubic, entityScale(), Vector3.zero, 0.25f, 0f);
	}
	
	/// <summary>
	/// Returns a uniform vector from the entity's visual scale, or the zero vector when the entity
	/// has no visual data; a visual scale of 0.8 gives (0.8, 0.8, 0.8).
	/// </summary>
	protected virtual Vector3 entityScale(){
		float scale = 0;
		if(entityEngine.m_entities[entityId].hasVisualData){
			scale = entityEngine.m_entities[ entityId ].visualData.scale;
		}
		
		return new Vector3(scale, scale, scale);
	}
	
	/// <summary>
	/// Starts one coroutine per pulse, delayed by its index: 3 pulses 0.2 seconds apart begin at 0,
	/// 0.2 and 0.4 seconds.
	/// </summary>
	public virtual void pulseOut(int pulseCount, float delayBetweenPulses){
		for(int i = 0; i < pulseCount; i++){
			StartCoroutine(pulseOutCoroutine(i*delayBetweenPulses));
		}
	}
	
	protected virtual IEnumerator pulseOutCoroutine(float _delay){
		yield return new WaitForSeconds(_delay);
		// Each pulse is a separate sprite at the stored position, not attached to the entity, that
		// doubles in size and fades to zero alpha over 0.25 seconds.
		int pulseSpriteId = spriteEngine.addSprite(position, frame);
		spriteEngine.addTweenToSprite(pulseSpriteId, TweenProperty.scale, TweenStyle.out_quad, Vector3.one, new Vector3(2,2,2),0.25f,0,true);
		spriteEngine.addTweenToSprite(pulseSpriteId, TweenProperty.alpha, TweenStyle.linear, Vector3.one, Vector3.zero, 0.25f, 0);
	}
	
	public virtual void Bounce(){
		StartCoroutine(bounceCoroutine());
	}
	
	/// <summary>
	/// Swells to 1.5 times lastSetScale over 0.35 seconds, then after that wait settles back to
	/// lastSetScale in 0.1 seconds.
	/// </summary>
	IEnumerator bounceCoroutine(){
		entityEngine.addEntityTween(entityId, TweenProperty.scale, TweenStyle.out_bounce, entityScale(), lastSetScale * 1.5f, 0.35f, 0f);
		yield return new WaitForSeconds(0.35f);
		entityEngine.addEntityTween(entityId, TweenProperty.scale, TweenStyle.linear, entityScale(), lastSetScale, 0.1f, 0f);
	}
	
	/// <summary>
	/// Takes the container's offset from its centre and places the entity at its stored position,
	/// shifted by that x offset times Lantalin.pixelWorldWidth. The y and z parts of the change are
	/// ignored, and the stored position itself is not altered.
	/// </summary>
	public void containerPositionChanged ( Vector3 _change ) {
		Vector3 pos = position;
		pos.x -= _change.x * Lantalin.pixelWorldWidth;

		entityEngine.m_entities[ entityId ].position = pos;
		
	}
}
