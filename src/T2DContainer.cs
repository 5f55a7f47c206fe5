/*
 * Drives a horizontally swiped multi-screen menu through a single static instance whose entity
 * position stands for the scroll offset. Touch input enters through UpdateCurrentPosition, which
 * turns a move past a small threshold into a drag, moves the entity and passes registered TDEntity
 * listeners their offset from the centre. On release, UpdateContainerScreen picks the neighbouring
 * screen or snaps back, and tweenToScreen animates there while UpdateTweens keeps the listeners in
 * step. ScreenDragStarted and ScreenSwitched bracket each scroll. The static methods reach through
 * instance, so Awake must have run, and input is ignored until Enable is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class T2DContainer : MonoBehaviour, IEntityLogic
{
	public delegate void ScreenDragStartedHandler();
	public delegate void ScreenSwitchedHandler(int _screen);

	public static event ScreenDragStartedHandler ScreenDragStarted;
	public static event ScreenSwitchedHandler    ScreenSwitched;

	/// <summary>
	/// Screens are indexed from minScreen to maxScreen around 0, and each is laid out 1.5 screen
	/// widths from the next.
	/// </summary>
	private static int maxScreen = 1;
	private static int minScreen = -1;
	private static int currentScreen = 0;
	private float sqrDragDistance = 100;
	private static T2DContainer instance = null;	
	private Vector3 containerPosition;
	private Vector3 dragStartPosition;
	private bool rolling = false;
	private bool dragging = false;
	
	private static bool containerEnabled = false;
	private static Transform m_cameraTransform;
	private Vector3 centerPosition;
	private static float diffValue;
	
	public FEntityEngine entityEngine { get; set; }
	public int entityId { get; set; }
	
	private FEntityEngine engine;
	
	private List<TDEntity> entities;
	private List<TDEntity> linearListenerEntities;
	
	public virtual void Awake(){
		// This is integer division: a 1080 pixel wide screen gives a 45 pixel drag threshold,
		// compared squared as 2025, and a diffValue of 180 pixels needed to change screen.
		float dragDistance = Screen.width / 24;
		sqrDragDistance = dragDistance * dragDistance;
		centerPosition = new Vector3 (Screen.width / 2,Screen.height / 2, 0);
		diffValue = Screen.width / 6;
		instance = this;
		entityEngine = T2D.entityEngine;
		entityId = entityEngine.addEntity();
		entityEngine.initEntityLogic( entityId, this );
		entityEngine.setEntityPosition(entityId, centerPosition);
	}
	
	/// <summary>
	/// The new listener is told the current offset at once, so it starts in place even if the
	/// container is already scrolled.
	/// </summary>
	public static void registerContainerListener(TDEntity e){
		if(instance.entities == null)
		  instance.entities = new List<TDEntity>();
		
		instance.entities.Add(e);
		e.containerPositionChanged(getCurrentPosition());
	}
	
	public static void registerLinearContainerListener(TDEntity e)
	{
		if(instance.linearListenerEntities == null)
		  instance.linearListenerEntities = new List<TDEntity>();
		
		instance.linearListenerEntities.Add(e);
		e.containerPositionChanged(getCurrentPosition());
	}
	
	public static void UpdateContainerScreen(Vector3 _position){
		float screenDiff = instance.dragStartPosition.x - _position.x;
		
		if(instance.rolling){
			instance.StopRolling();
		}
		
		// screenDiff is start x minus release x. With start 200 and release 500 on a 1080 wide
		// screen it is -300, beyond -180, so the screen index rises by one; a move shorter than
		// diffValue leaves the index unchanged.
		if(screenDiff < 0)
		{
			if(screenDiff > -diffValue){
			}else{
				currentScreen = currentScreen +1;
				// At the edge the index is clamped and the swipe sound is skipped, so it plays
				// only when the screen really changes.
				if(currentScreen > maxScreen){
					currentScreen = maxScreen;
					
				}else
					Lantalin.dispatchEvent( new MessagePEventObject( PEvent.EffectAudio,"MenuSwipe"));
				
			}
		
		}else if(screenDiff > 0){
			
			if(screenDiff < diffValue)
			{
			}else{
				currentScreen = currentScreen -1;
				if(currentScreen < minScreen){
					currentScreen = minScreen;
					
				}else
					Lantalin.dispatchEvent(new MessagePEventObject( PEvent.EffectAudio,"MenuSwipe"));
			}
			
		}
				
		// This runs in every case, so a short swipe or a swipe past an edge animates back to the
		// current screen.
		tweenToScreen(currentScreen);
	}
	
	public static void unRegisterContainerListener(TDEntity _entity){
		if(instance.entities != null && _entity != null)
			instance.entities.Remove(_entity);
		if(instance.linearListenerEntities != null && _entity != null)
			instance.linearListenerEntities.Remove(_entity);
		
	}
	
	private static void SetDragStartPosition ( Vector3 _position ) {
		instance.dragStartPosition = _position;
	}
	
	public static void UpdateCurrentPosition( Vector3 _currentPosition, Vector3 deltaPosition, TouchPhase phase ){
		if(containerEnabled){
			if( phase == TouchPhase.Began ) {
				// begin drag
				if( instance.rolling ) {
					// if rolling, stop rolling and begin drag and set start position
					instance.StopRolling();
					SetDragStartPosition( _currentPosition );
					instance.dragging = true;
				} else {
					// if not rolling, set start position drag only if not dragging
					if( !instance.dragging ) SetDragStartPosition( _currentPosition );
				}
			} else if( phase == TouchPhase.Canceled || phase == TouchPhase.Ended ) {
				// end drag
				if( instance.dragging ) {
					
					UpdateContainerScreen(_currentPosition);
					
				}
			} else {
				// move
				if( !instance.dragging ) {
					// we have not yet started drag. try to catch if we should
					if( ( instance.dragStartPosition - _currentPosition ).sqrMagnitude > instance.sqrDragDistance ) {
						instance.dragging = true;


						if(ScreenDragStarted != null)
							ScreenDragStarted();

						Lantalin.dispatchEvent(new IntPEventObject(PEvent.ScreenDragStarted, currentScreen));
						// Resetting the start point here keeps the movement used to cross the
						// threshold out of the scroll.
						instance.dragStartPosition = _currentPosition;
					}
				} else {
					// we are currently dragging. update position
					if( !instance.rolling ) {
						updateContainerPosition( _currentPosition );
					}
				}
			}
		}
		
	}
	
	
	public static void Disable() {
			instance.StopRolling();
			containerEnabled = false;
	}
	
	public static void Enable() {
			containerEnabled = true;
	}
	
	public static void updateContainerPosition(Vector3 _position){
		if(instance.rolling){
			instance.StopRolling();
		}

		// Makes the drag offset relative to the centre of the whole strip by subtracting the
		// current screen's position. A drag whose start x exceeds the current x by 100, on screen
		// 1 of a 1080 wide display, gives x = 100 - 1620 = -1520.
		Vector3 deltaPosition = (instance.dragStartPosition - _position);
		deltaPosition.x -= Screen.width * 1.5f * currentScreen;
		instance.UpdateChildren( deltaPosition );
		instance.updateEntityPosition( deltaPosition );
	}
	
	/// <summary>
	/// Stops every coroutine on the container, including a running UpdateTweens, so ScreenSwitched
	/// is not raised for an interrupted roll.
	/// </summary>
	private void StopRolling() {
		instance.StopAllCoroutines();
		instance.entityEngine.removeEntityTweens( instance.entityId );
		instance.rolling = false;
		instance.dragging = false;
	}
	
	private void UpdateChildren ( Vector3 delta ) {
		if(instance.entities != null)
		foreach(TDEntity l in instance.entities ){
			l.containerPositionChanged( delta );
		}
		
		if(instance.linearListenerEntities != null)
		foreach(TDEntity l in instance.linearListenerEntities ){
			l.containerPositionChanged( delta );
		}
	}
	
	public static bool IsDragging () {
		bool dragging = false;
		
		if(instance != null){
			if(containerEnabled)
			dragging = instance.dragging;
		}
		return dragging;
	}
	
	/// <summary>
	/// The target x is the centre plus screen times 1.5 widths, so screen -1 on a 1080 display sits
	/// at centre x minus 1620, reached by a 0.45 second ease-out-back tween.
	/// </summary>
	private static void tweenToScreen(int _screen){
		if(containerEnabled){
			if(instance != null){
				instance.rolling = true;
				instance.entityEngine.removeEntityTweens (instance.entityId);
				Vector3 targetPosition = instance.centerPosition;
				targetPosition.x +=  (_screen * Screen.width ) * 1.5f;
				
				float appliedSlideTime =  0.45f;
				
				instance.entityEngine.removeEntityTweens( instance.entityId );
				instance.entityEngine.addEntityTween( 
					instance.entityId, 
					TweenProperty.position, 
					TweenStyle.ease_out_back,
					entityPosition(), 
					targetPosition, 
					appliedSlideTime, 
					0 );
				
				instance.StartCoroutine( instance.UpdateTweens( appliedSlideTime ) );
			}
		}
	}
	
	/// <summary>
	/// The index is used as given, without the minScreen to maxScreen clamp. ScreenDragStarted is
	/// raised first, so buttons stay blocked until the roll ends.
	/// </summary>
	public static void ExplicitTweenToScreen(int _screen)
	{
		if (containerEnabled && instance != null) {
			currentScreen = _screen;

			if(instance.rolling){
				instance.StopRolling();
			}

			if(ScreenDragStarted != null)
				ScreenDragStarted();

			Lantalin.dispatchEvent(new IntPEventObject(PEvent.ScreenDragStarted, currentScreen));
			T2DContainer.tweenToScreen(currentScreen);
		}
	}
	
	
	protected IEnumerator UpdateTweens ( float _time ) {
		// Runs 0.1 seconds past the tween so the listeners receive the final resting offset before
		// ScreenSwitched is raised, which clears disabledByDrag on the buttons.
		float timeLeft = _time + 0.1f;
		dragging = false;
		while ( timeLeft > 0 ) {
			yield return null;
			Vector3 delta = instance.centerPosition - entityPosition();
			UpdateChildren( delta );
			timeLeft -= ConstantTime.deltaTime;
		}
		
		rolling = false;
		Lantalin.dispatchEvent(new IntPEventObject(PEvent.ScreenSwitched, currentScreen));
		if(ScreenSwitched != null)
			ScreenSwitched(currentScreen);
	}
	
	/// <summary>
	/// Places the entity at centre minus delta, the inverse of getCurrentPosition, so listeners
	/// later read the same delta back.
	/// </summary>
	public void updateEntityPosition ( Vector3 _delta ) {
		Vector3 pos = instance.centerPosition;
		pos -= _delta;
		entityEngine.m_entities[instance.entityId].position = pos;
	}
	
	protected static Vector3 entityPosition() {
		return instance.entityEngine.m_entities[ instance.entityId ].position;
	}
	
	public static Vector3 getCurrentPosition () {
		if( instance == null ) return Vector3.zero;
		else return (instance.centerPosition - entityPosition());
	}
	
	public void handleTouch( TouchEventType eventType, bool touchStartedFromInside, int touchId ){
		// no need to handle anything here
	}
}
