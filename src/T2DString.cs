/*
 * Unity component that owns one text string drawn by the shared font engine, referred to by the
 * integer handle stringID, with -1 meaning none. createString adds the component to the single
 * Lantalin game object and asks the engine for the string; the layout fields are kept so setText
 * can rebuild it. Animation is requested from the sprite engine as tweens on the handle, and
 * coroutines sequence multi-step effects. destroy, selfDestroy and OnDestroy release the handle.
 */
using UnityEngine;
using System.Collections;

public class T2DString : MonoBehaviour, T2DEntity, TDEntity 
{
	//used for getting string dimensions
	protected string text;
	protected float size;
	/// <summary>
	/// Only setColor writes this; renewEntity rebuilds with fontColor, so a later setText does not
	/// reapply it.
	/// </summary>
	protected Color color;
	protected FAlign xAlignment;
	protected FAlign yAlignment;
	protected FontColor fontColor;
	
	/// <summary>
	/// When set, containerPositionChanged follows this transform instead of applying container
	/// offsets.
	/// </summary>
	protected Transform parent3dTemp;
	
	/// <summary>
	/// While this is -1, removeEntity and destroy skip their engine calls.
	/// </summary>
	protected int stringID = -1;
	/// <summary>
	/// Durations of fadeIn and fadeOut, also used as waits in fadeThroughStrings.
	/// </summary>
	protected float tweenInTime = 0.2f;
	protected float tweenOutTime = 0.2f;
	
	public Vector3 position {get; protected set;}
	protected FontEngine fontEngine {get; private set;}
	protected SpriteEngine spriteEngine {get; private set;}
	
	/// <summary>
	/// AddComponent runs Awake before createString calls createEntity, so both engines are set when
	/// the string is first made.
	/// </summary>
	public void Awake()
	{
		fontEngine = T2D.fontEngine;
		spriteEngine = fontEngine.m_spriteEngine;
	}
	
	public static T createString<T>
		(string _text, Vector3 _position, float _size, FAlign _xAlignment, 
			FAlign _yAlignment, FontColor _fontColor = FontColor.Silver) where T : T2DString
	{
		// Every string is its own component on the one Lantalin game object; T lets subclasses be
		// built the same way.
		T string_ = Lantalin.gameObjectInstance.AddComponent<T>();
		string_.createEntity(_text, _position, _size, _xAlignment, _yAlignment, _fontColor);
		return string_;
	}
	
	public void createEntity(string _text, Vector3 _position, float _size, FAlign _xAlignment, FAlign _yAlignment, FontColor _fontColor)
	{
		text = _text;
		position = _position;
		size = _size;
		xAlignment = _xAlignment;
		yAlignment = _yAlignment;
		fontColor = _fontColor;
		stringID = fontEngine.createString(_text, _position, _size, _xAlignment, _yAlignment, _fontColor);
	}
	
	private void renewEntity()
	{
		removeEntity();
		// The rebuilt string starts at the stored position, and tweens on the old handle are
		// removed first.
		stringID = fontEngine.createString(text, position, size, xAlignment, yAlignment, fontColor);
	}
	
	public void setPosition(Vector3 _position)
	{
		position = _position;
		spriteEngine.setSpritePosition(stringID, _position, false);
	}
	
	public Vector3 getPosition()
	{
		return position;
	}
	
	public int getWidth()
	{
		int computedWidth = 0;
		if(text != null)
		{
	   		// Estimate of 51 units per character at size 1, newlines included: "ABCD" at size 0.5
	   		// gives 4 * 51 * 0.5 = 102.
	   		computedWidth = (int)(text.Length * 51 * size);
		}
		return computedWidth;
	}
	
 	public int getHeight()
	{
	   	// One line's height at 58 units per size: size 0.5 gives 29, whatever the number of lines.
	   	return (int)(size*58);
	}

	
	public void setText(string _newText)
	{
		text = _newText;
		// Rebuilds the engine string, so tweens in progress on it stop.
		renewEntity();
	}
	
	public string getText()
	{
		return text;
	}
	
	public void setTweenTimes(float _tweenInTime, float _tweenOutTime)
	{
		tweenInTime = _tweenInTime;
		tweenOutTime = _tweenOutTime;	
	}
	
	public void setColor(Color _newColor)
	{
		color = _newColor;
		spriteEngine.setSpriteColor(stringID, _newColor);
	}
	
	public virtual void scaleIn()
	{
		// Removing all tweens first means this animation replaces any running one.
		spriteEngine.removeTweens(stringID);
		spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale, TweenStyle.out_elastic,
			Vector3.zero, Vector3.one, 1.0f, 0.0f);	
	}
	
	public virtual void scaleOut()
	{
		spriteEngine.removeTweens(stringID);
		spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale, TweenStyle.in_out_cubic,
			Vector3.one, Vector3.zero, 0.25f, 0.0f);
	}
	
	public virtual void tweenIn()
	{
		spriteEngine.removeTweens(stringID);
		spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale, TweenStyle.linear,
			Vector3.zero, Vector3.one, 0.1f, 0.0f);
	}
	
	public void fadeIn(float _delay = 0.0f)
	{	
		// Unlike the scale tweens, the fades add to running tweens instead of clearing them.
		spriteEngine.addTweenToSprite(stringID, TweenProperty.alpha, TweenStyle.linear,
			Vector3.zero, Vector3.one, tweenInTime, _delay);
	}
	
	public void fadeOut(float _delay = 0.0f)
	{	
		spriteEngine.addTweenToSprite(stringID, TweenProperty.alpha, TweenStyle.linear,
			Vector3.one, Vector3.zero, tweenOutTime, _delay);
	}
	
	public void selfDestroy(float _delay = 0.0f)
	{
		StartCoroutine(selfDestroyCoroutine(_delay));
	}
	
	private IEnumerator selfDestroyCoroutine(float _delay = 0.0f)
	{
		yield return new WaitForSeconds(_delay);
		// Removes only this component; OnDestroy then releases the engine string.
		Destroy(this);
	}
	
	public void fadeThroughStrings(string[] _strings)
	{
		StartCoroutine(fadeThroughStringsCoroutine(_strings));
	}
	
	/// <summary>
	/// Each string fades out, waits tweenOutTime + 0.5s, then is swapped in and fades in. After the
	/// first string the fade out, and so the swap, comes 0.8s later, so the old text stays visible
	/// longer.
	/// </summary>
	private IEnumerator fadeThroughStringsCoroutine(string[] _strings)
	{
		if(_strings == null || _strings.Length < 1)
		{
			yield break;
		}
		
		for(int arrayCounter = 0, count = _strings.Length; arrayCounter < count; arrayCounter++)
		{
			if(arrayCounter == 0)
			{
				fadeOut(0.0f);
			}
			else
			{
				fadeOut(0.8f);
				yield return new WaitForSeconds(0.8f);
			}
			
			// With default times the first swap is at 0.7s and is visible by 0.9s; the second fade
			// out starts at 1.7s and its swap comes at 2.4s.
			yield return new WaitForSeconds(tweenOutTime + 0.5f);
			
			setText(_strings[arrayCounter]);
			fadeIn(0.0f);
			
			yield return new WaitForSeconds(tweenInTime);
		}
	}
	
	public void slideWaitSlide(TweenStyle _tweenStyle, Vector3 _waitPosition, Vector3 _endPosition, 
		float _singleMoveDuration, float _waitTime)
	{
		// The second tween added runs first, from the stored position to _waitPosition over one
		// duration; this one starts after _waitTime plus that duration and goes on to
		// _endPosition. E.g. 0.3s moves with a 1s wait: in over 0 to 0.3s, hold, out over 1.3 to
		// 1.6s. The stored position is not updated.
		spriteEngine.removeTweens(stringID);
		spriteEngine.addTweenToSprite(stringID, TweenProperty.position, _tweenStyle,
			_waitPosition, _endPosition, _singleMoveDuration, _waitTime + _singleMoveDuration);
		spriteEngine.addTweenToSprite(stringID, TweenProperty.position, _tweenStyle,
			position, _waitPosition, _singleMoveDuration, 0.0f);
	}
	
	public void tweenPosition(TweenStyle _tweenStyle, Vector3 _startPosition, Vector3 _endPosition, float _duration, float _delay = 0.0f)
	{
		spriteEngine.addTweenToSprite(stringID, TweenProperty.position, _tweenStyle, _startPosition, _endPosition, _duration, _delay);
	}
	
	public void rollUpBounce(float _delay = 0.0f)
	{
		spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale, TweenStyle.in_out_quad,
			new Vector3(2.0f,2.0f,2.0f), new Vector3(1.1f,1.1f,1.1f), 0.2f,_delay);
		
	}
	
	public void bounceOnce(float _delay = 0.0f)
	{
		StartCoroutine(bounceOnceCoroutine(_delay));
	}
	
	private IEnumerator bounceOnceCoroutine(float _delay)
	{
		// E.g. delay 0.2: grows to 1.5x from 0.2s to 0.4s, holds, then shrinks back from about
		// 0.71s to 0.91s.
		Vector3 bounceStartSize = Vector3.one, bounceEndSize = Vector3.one * 1.5f;
		
		spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale, 
			TweenStyle.ease_out_back, bounceStartSize, bounceEndSize, 0.2f, _delay);
		
		yield return new WaitForSeconds(0.5f + _delay);
		spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale, 
			TweenStyle.ease_in_back, bounceEndSize, bounceStartSize, 0.2f, 0.01f);		
	}
	
	public void bounceOnceFast(float _delay = 0.0f)
	{
		// The second tween grows 1 to 1.2 from the delay; this one starts 0.075s later and shrinks
		// back, a 0.15s pulse.
		spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale, TweenStyle.linear,
			new Vector3(1.2f,1.2f,1.2f), Vector3.one, 0.075f, 0.075f + _delay);
		spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale, TweenStyle.linear,
			Vector3.one, new Vector3(1.2f,1.2f,1.2f),0.075f, 0.0f + _delay);	
	}
	
	public void slamInScreen()
	{
		// Alpha rises in 0.05s and scale drops from 10x to 1x in 0.15s; the 0.15s delay starts the
		// pulse as the slam ends.
		bounceOnceFast(0.15f);
		spriteEngine.addTweenToSprite(stringID, TweenProperty.alpha, TweenStyle.linear, Vector3.zero, Vector3.one, 0.05f, 0.0f);
		spriteEngine.addTweenToSprite(stringID, TweenProperty.child_and_local_scale, TweenStyle.in_out_cubic,
			new Vector3(10f,10f,10f), Vector3.one, 0.15f, 0.0f);
	}
	
	public void tweenToScreen(float _duration)
	{
		Vector3 startPosition = position;
		// Starts at x = Screen.width * Lantalin.screenInverseScaleFactor with the stored y and z,
		// and ends at the stored position.
		startPosition.x = Screen.width * Lantalin.screenInverseScaleFactor;
		
		tweenPosition(TweenStyle.ease_out_back, startPosition, getPosition(), _duration, 0.0f);
	}
	
	public void tweenOutScreen(float _duration)
	{
		Vector3 endPosition = position;
		endPosition.x = -Screen.width * Lantalin.screenInverseScaleFactor;
		
		tweenPosition(TweenStyle.ease_out_back, position, endPosition, _duration, 0.0f);
	}
	
	public void tweenAnnouncementAndRemoval(Vector3 _position, float _showTextDuration)
	{
		StartCoroutine(announcementAndRemovalCoroutine(_position, _showTextDuration));
	}
	
	private IEnumerator announcementAndRemovalCoroutine(Vector3 _position, float _showTextDuration)
	{
		spriteEngine.addTweenToSprite(stringID, TweenProperty.alpha, TweenStyle.linear,
			Vector3.zero, Vector3.one, 0.15f, 0.0f);
		spriteEngine.addTweenToSprite(stringID, TweenProperty.position, TweenStyle.out_quad,
			_position + new Vector3(0.0f, -100.0f, 0.0f), _position, 0.15f, 0.0f);
		
		yield return new WaitForSeconds(_showTextDuration);
		
		// After the hold, tweens are cleared, then the text fades out in 0.075s while moving 80
		// up, and is destroyed 0.1s later.
		spriteEngine.removeTweens(stringID);
		spriteEngine.addTweenToSprite(stringID, TweenProperty.alpha, TweenStyle.linear, 
			Vector3.one, Vector3.zero, 0.075f, 0.0f);
		spriteEngine.addTweenToSprite(stringID, TweenProperty.position, TweenStyle.out_quad,
			_position, _position + new Vector3(0.0f, 80f, 0.0f), 0.1f, 0.0f);
		
		yield return new WaitForSeconds(0.1f);
		destroy();
	}
	
	public void rollNumber(int _lowNumber, int _highNumber, int _iterativeAddition, string _prefix = "", bool _bounce = false, PEvent _pEvent = PEvent.None)
	{
		// The step's sign picks the direction; the down path swaps the bounds so it counts from
		// _highNumber to _lowNumber.
		if(_iterativeAddition >= 0)
		{
			StartCoroutine(rollUpNumberCoroutine(_lowNumber, _highNumber, _iterativeAddition, _prefix, _bounce, _pEvent));
		}
		else
		{
			StartCoroutine(rollDownNumberCoroutine(_highNumber, _lowNumber, _iterativeAddition, _prefix, _bounce, _pEvent));
		}
	}
	
	private IEnumerator rollUpNumberCoroutine(int _fromNumber, int _toNumber, int _iterativeAddition, string _prefix, bool _bounce, PEvent _pEvent)
	{
		// When already at or past the target the text is left as is, but _pEvent is still
		// dispatched.
		if(_toNumber <= _fromNumber)
		{
			Lantalin.dispatchEvent(new PEventObject(_pEvent));
			yield break;
		}
		
		int count = _fromNumber;
		while(count < _toNumber)
		{
			count += _iterativeAddition;
			// Clamps the last step: 0 to 100 by 30 with prefix "$" shows $30, $60, $90, $100, each
			// 0.025s apart.
			if(count >= _toNumber)
			{
				count = _toNumber;	
			}
			
			setText(_prefix + count);
			yield return new WaitForSeconds(0.025f);	
		}
			
		if(_bounce)
		{
			bounceOnceFast();
		}
		
		Lantalin.dispatchEvent(new PEventObject(_pEvent));
	}
	
	private IEnumerator rollDownNumberCoroutine(int _fromNumber, int _toNumber, int _iterativeAddition, string _prefix, bool _bounce, PEvent _pEvent)
	{
		if(_toNumber >= _fromNumber)
		{
			Lantalin.dispatchEvent(new PEventObject(_pEvent));
			yield break;
		}
		
		int count = _fromNumber;
		while(count > _toNumber)
		{
			count += _iterativeAddition;
			// Clamps the last step: 100 down to 0 by -40 shows 60, 20, 0.
			if(count <= _toNumber)
			{
				count = _toNumber;	
			}
			
			setText(_prefix + count);
			yield return new WaitForSeconds(0.025f);	
		}
		
		if(_bounce)
		{
			bounceOnceFast();
		}
		
		Lantalin.dispatchEvent(new PEventObject(_pEvent));
	}
	
	public virtual void pulseOut(int pulseCount, float delayBetweenPulses, string _string, Vector3 _position)
	{
		for(int count = 0; count < pulseCount; count++)
		{
			// Pulses are staggered by delayBetweenPulses: 3 pulses 0.1s apart start at 0, 0.1 and
			// 0.2s.
			StartCoroutine(pulseOutCoroutine(count * delayBetweenPulses, _string, _position));
		}
	}
	
	protected virtual IEnumerator pulseOutCoroutine(float _delay, string _string, Vector3 _position)
	{
		yield return new WaitForSeconds(_delay);
		
		// Each pulse is a separate string that scales up and fades to zero, then is destroyed.
		T2DString _temporarySprite = createString<T2DString>(_string, _position, 0.6f, FAlign.LEFT, FAlign.TOP, FontColor.Epic);
		spriteEngine.addTweenToSprite(_temporarySprite.stringID, TweenProperty.scale, TweenStyle.out_quad,
				Vector3.one, new Vector3(2f,2f,2f), 0.25f, 0.0f);
		spriteEngine.addTweenToSprite(_temporarySprite.stringID, TweenProperty.alpha, TweenStyle.linear,
				Vector3.one, Vector3.zero, 0.25f, 0.0f);
		// Destroying the temporary component after its 0.25s tweens releases its engine string.
		_temporarySprite.selfDestroy(0.25f);
	}
	
	private void removeEntity()
	{
		// Clearing tweens before removing the string, then resetting the handle, makes repeated
		// calls no-ops.
		if(stringID != -1)
		{
			spriteEngine.removeTweens(stringID);
			fontEngine.removeStringWithAnchor(stringID);
			stringID = -1;
		}
	}
	
	//call destructor to destroy the entity in a normal manner
	public void destroy()
	{
		// Unregistering runs even with no engine string, but the component is destroyed only while
		// it still holds one.
		T2DContainer.unRegisterContainerListener(this);
		
		if(stringID != -1)
		{
			StopAllCoroutines();
			removeEntity();
			// Destroy triggers OnDestroy, whose removeEntity call is then skipped because stringID
			// is already -1.
			GameObject.Destroy(this);
		}
	}
	
	public void OnDestroy()
	{
		// Handles destruction by selfDestroy or of the whole game object, which do not pass
		// through destroy.
		StopAllCoroutines();
		T2DContainer.unRegisterContainerListener(this);
		if(stringID != -1)
		{
			removeEntity();
		}
	}
	
	public void SetTemp3DParent(Transform _parent, bool _inheritParentPosition)
	{
		parent3dTemp = _parent;
		if(_inheritParentPosition)
		{
			setPosition(Lantalin.ConvertT3DtoT2DPoint(_parent.position ));
		}
	}
	
	//used to align the string with containers
	public void containerPositionChanged(Vector3 _change)
	{
		Vector3 tempPosition = position;
	
		if(parent3dTemp == null)
		{
			// Offsets from the stored position, which is not changed, so each call replaces the
			// last offset rather than adding to it: x 100, change.x 2, pixelWorldWidth 10 draws at
			// x 80.
			tempPosition.x -= _change.x * Lantalin.pixelWorldWidth;
			spriteEngine.setSpritePosition(stringID, tempPosition, false);
		}
		else
		{
			// Follows the 3D parent and ignores _change.
			tempPosition = Lantalin.ConvertT3DtoT2DPoint(parent3dTemp.position);
			spriteEngine.setSpritePosition(stringID, tempPosition, false);
		}
	}
	
}
