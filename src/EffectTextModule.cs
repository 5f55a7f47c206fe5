/*
 * Shows short animated text labels on the UI layer. EffectText events are queued, and Update
 * releases one at a time at the fixed screenPosition, no faster than minimumInterval seconds of
 * real time. ScoreText events skip the queue and are drawn at once at the projection of a world
 * position, after optional limits on rate, count per frame and distance from the previous spawn.
 * Start must run before any event arrives, since it creates the queue.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectTextModule : AbstractModule
{
	private FontEngine fontEngine;
	private Queue<EffectTextPEventObject> textQueue;
	/// <summary>
	/// Real-time moment when Update may show the next queued text.
	/// </summary>
	private float nextTextTime;

	private float nextTextAtWorldTime;
	private int currentFrame;
	private int spawnedAtCurrentFrame;
	private Vector3 lastSpawnPos;
	
	// EDITOR
	// tileDelta is target position relative to spawn position
	private float positionTweenXMinDefault = 5f;
	private float positionTweenYMinDefault = 40f;

	// EDITOR
	// how often text effects can be shown in seconds - prevents some unfortunate overlapping
	private float minimumInterval = 0.38f;
    /// <summary>
    /// A negative value turns off the world-text rate gate in tweenTextWorldPos.
    /// </summary>
    private float minimumIntervalAtWorld = -1f;
	// EDITOR less is always better, but less means less but less effects spawning sometimes
    private int maxTextPerFrame = 4;
    // EDITOR greater is better
    private float minSqrDist = 1f;
    private Vector3 screenPosition = new Vector3(0,100,0);
	
	public void Start() {
        // Squared once so tweenTextWorldPos can compare against Vector3.SqrMagnitude; 1 stays 1,
        // but 2 would become 4.
        minSqrDist = minSqrDist * minSqrDist;
		this.textQueue = new Queue<EffectTextPEventObject>();
		this.fontEngine = T2D.fontEngine;
        if (TheDevice.performanceTier == DevicePerformanceTier.Low) {
            maxTextPerFrame = 2;
            minimumIntervalAtWorld = -1f;
        }
	}
	
	// ----------
	override public void handleEvent(PEventObject thisEvent) 
    {
		switch(thisEvent.m_event) 
        {
			case PEvent.EffectText:
				var eTextPEventObject = (EffectTextPEventObject) thisEvent;
				
				// A raised priority replaces the queue. If a queued text outranks the new one,
				// only the first such text and the new one remain, in that order; otherwise only
				// the new text remains. Example: for queue [1,1,3], a new 2 gives [3,2] and a new
				// 3 gives [3].
				if(eTextPEventObject.queuePriority > Constants.EFFECT_PRIORITY_DEFAULT) {
					var atLeastOneHigherPriority = false;
					foreach(var queuedText in this.textQueue) {
						if(queuedText.queuePriority > eTextPEventObject.queuePriority) {
							this.textQueue.Clear();
							this.textQueue.Enqueue(queuedText);
							this.textQueue.Enqueue(eTextPEventObject);
							atLeastOneHigherPriority = true;
							break;
						}
					}
					if(atLeastOneHigherPriority == true) {
						break;
					}
					this.textQueue.Clear();
					this.textQueue.Enqueue(eTextPEventObject);
				} else {
					this.textQueue.Enqueue(eTextPEventObject);
				}
				break;

            case PEvent.ScoreText:
                ScoreTextPEventObject scoreTextPEvent = (ScoreTextPEventObject)thisEvent;
                tweenTextWorldPos(scoreTextPEvent.position, scoreTextPEvent.message, scoreTextPEvent.fontColor, scoreTextPEvent.fontSize, Vector3.zero, scoreTextPEvent.xAlign, scoreTextPEvent.yAlign, scoreTextPEvent.style);
                break;
			
			case PEvent.ExitGame:
			case PEvent.GameOver:
			case PEvent.CancelEffectTexts:
				// Only pending texts are dropped; labels already created are not touched.
				this.textQueue.Clear();
				break;
		}
	}
	
	// ----------
	public void Update()
    {
		// realtimeSinceStartup keeps advancing when Time.timeScale is zero, so queued texts still
		// appear during a pause. At most one text leaves the queue per frame.
		if(Time.realtimeSinceStartup >= nextTextTime && textQueue.Count > 0) {
			var nextText = this.textQueue.Dequeue();
			this.nextTextTime = Time.realtimeSinceStartup + minimumInterval;
			tweenText(nextText.message, nextText.fontColor, nextText.fontSize, screenPosition, nextText.xAlign, nextText.yAlign,nextText.style);
		}
	}
	
	// ----------
	private void tweenText(string _text, FontColor _fontColor, float _fontSize, Vector3 _positionInitial, FAlign _xAlign = FAlign.LEFT,  FAlign _yAlign = FAlign.TOP,
		EffectTextStyle _style = EffectTextStyle.Default)
	{
		float tweenDurationFadeIn = 0.4f;
		float tweenDelayFadeIn = 0.1f;
		
		float tweenDurationShow = 0.4f;
		float tweenDelayShow = 0.1f;
		
		var tTargetScale = 1.3f*Vector3.one;
		
		float positionTweenXMin = positionTweenXMinDefault;
		float positionTweenYMin = positionTweenYMinDefault;

		// Bounce replaces the fade-in values with 0.5 and 0.4, reuses 0.4 for the move tween, and
		// raises the rise from 40 to 90 units.
		switch(_style) {
		case EffectTextStyle.Bounce:
		{
			tweenDurationFadeIn = 0.5f;//duration
			tweenDelayFadeIn = 0.4f;//delay
			tweenDurationShow = tweenDelayFadeIn;
			positionTweenYMin = 90f;
		}
			break;
		default:
			break;
		}
		
		// ending position
		var tWorldTargetPosition = _positionInitial+new Vector3(positionTweenXMin,positionTweenYMin,_positionInitial.z);
		
		// Create the label
		var spriteId = fontEngine.createString(_text, _positionInitial, _fontSize, _xAlign, _yAlign, _fontColor);
		
		// grow and fade out
		fontEngine.m_spriteEngine.addTweenToSprite(spriteId, TweenProperty.child_and_local_scale, TweenStyle.linear, tTargetScale, Vector3.zero, tweenDelayShow, tweenDurationFadeIn, true);
		
		// move upwards
		fontEngine.m_spriteEngine.addTweenToSprite(spriteId, TweenProperty.position, TweenStyle.linear,
			_positionInitial, tWorldTargetPosition, tweenDurationShow, 0f);

        // default show start as quickly as possible
        fontEngine.m_spriteEngine.addTweenToSprite(spriteId, TweenProperty.child_and_local_scale, TweenStyle.out_elastic, Vector3.zero, tTargetScale, tweenDelayFadeIn, 0f);

	}

    /// <summary>
    /// Each gate below is on only when its setting is positive (or zero or more for the interval),
    /// and it silently drops the text when it fails.
    /// </summary>
    private void tweenTextWorldPos(Vector3 worldPos, string _text, FontColor _fontColor, float _fontSize, Vector3 _positionInitial, FAlign _xAlign = FAlign.LEFT, FAlign _yAlign = FAlign.TOP,
        EffectTextStyle _effectStyle = EffectTextStyle.Default) {

        var actorEffectiveScale = 1.3f*Vector3.one;

        if (minimumIntervalAtWorld >= 0) {
            if (Time.time > nextTextAtWorldTime) {
                nextTextAtWorldTime = Time.time + minimumIntervalAtWorld;
            } else {
                return;
            }
        }

        if (maxTextPerFrame > 0) {
            // The first text of a new frame resets the count to zero without counting itself. A
            // frame therefore admits up to maxTextPerFrame + 1 texts, five at the default of 4.
            if (Time.frameCount == this.currentFrame) {
                if (this.spawnedAtCurrentFrame < maxTextPerFrame) {
                    this.spawnedAtCurrentFrame += 1;
                } else {
                    return;
                }
            } else {
                this.currentFrame = Time.frameCount;
                spawnedAtCurrentFrame = 0;
            }
        }

        if (minSqrDist > 0) {
            // A dropped text does not move lastSpawnPos, so repeated texts at one spot show only
            // the first until a text lands elsewhere.
            if (Vector3.SqrMagnitude(lastSpawnPos - worldPos) < minSqrDist) {
                return;
            } else {
                lastSpawnPos = worldPos;
            }
        }

        // Projects to screen pixels through the game camera, then back to a world point in the UI
        // camera's space, where the labels are drawn.
        Vector3 onScreenPos = GameCamera.cam.WorldToScreenPoint(worldPos);
        onScreenPos = Lantalin.uiCamera.ScreenToWorldPoint(onScreenPos);
        // Create the label
        var spriteId = fontEngine.createString(_text, onScreenPos, _fontSize, _xAlign, _yAlign, _fontColor);

        // shrink and fade out
        fontEngine.m_spriteEngine.addTweenToSprite(spriteId, TweenProperty.child_and_local_scale, TweenStyle.linear, actorEffectiveScale, Vector3.zero, 0.1f, 0.3f, true);
    }
}
