/*
 * Draws a full-screen solid background sprite through the shared sprite engine. It offers colour,
 * frame, alpha fades, rotation and a short flash. It owns a single sprite id from Awake until
 * destroy frees it.
 */
using UnityEngine;

public class T2DBackground : MonoBehaviour
{
	private SpriteEngine spriteEngine;
	private T2DSpriteFrame spriteFrame;
	/// <summary>
	/// -1 means there is no sprite; destroy uses it to avoid removing the sprite twice.
	/// </summary>
	private int spriteId = -1;
	
	private Vector3 position = Vector3.zero;
	private Vector3 rotation = Vector3.zero;
	
	public void Awake()
	{
		spriteEngine = T2D.spriteEngine;
		spriteFrame = T2DSpriteFrames.getFrame(T2DSpriteFrames.BackgroundSolid);
		spriteId = spriteEngine.addSprite(position, spriteFrame);
		spriteEngine.setSpriteOrder(spriteId, -10, false);
		// A square 1.5 screen widths across, in scaled units, so it still fills the screen on
		// taller aspect ratios.
		spriteEngine.setSpriteDimensions(spriteId, Screen.width * Lantalin.screenInverseScaleFactor * 1.5f,
			Screen.width * Lantalin.screenInverseScaleFactor * 1.5f);
	}
	
	public void setSpriteFrame(T2DSpriteFrame _spriteFrame)
	{
		spriteFrame = _spriteFrame;
		spriteEngine.setSpriteFrame(spriteId, spriteFrame);
	}
	
	public void setColor(Color _color)
	{
		spriteEngine.setSpriteColor(spriteId, _color, true);
	}
	
	public void setRotation(float _rotation)
	{
		// This only stores the angle. Update applies it every frame, and only while it is above
		// zero.
		rotation.z = _rotation;
	}
	
	public void fadeIn(float alpha, float tweenDuration = 0)
	{
		spriteEngine.removeTweens(spriteId);
		// Always fades in from zero, whatever the current alpha.
		spriteEngine.addTweenToSprite(spriteId, TweenProperty.alpha, TweenStyle.linear,
			Vector3.zero, new Vector3(alpha, alpha, alpha), tweenDuration, 0);
	}

	public void fadeOutAndDestroy(float tweenDuration = 0)
	{		
		var currentAlpha = spriteEngine.m_sprites[spriteId].color.a;
		spriteEngine.removeTweens(spriteId);
		spriteEngine.addTweenToSprite(spriteId, TweenProperty.alpha, TweenStyle.linear,
			new Vector3(currentAlpha, currentAlpha, currentAlpha), Vector3.zero, tweenDuration, 0);
		
		// Invoked by method name, so renaming destroy would break this call. The component goes
		// away once the fade time has passed.
		Invoke("destroy", tweenDuration);
	}
	
	public void fadeOut(float tweenDuration = 0)
	{		
		var currentAlpha = spriteEngine.m_sprites[spriteId].color.a;
		spriteEngine.removeTweens(spriteId);
		spriteEngine.addTweenToSprite(spriteId, TweenProperty.alpha, TweenStyle.linear,
			new Vector3(currentAlpha, currentAlpha, currentAlpha), Vector3.zero, tweenDuration, 0);
	}
	
	public void flash(Color _color)
	{
		// Raises the sprite from order -10 to 3000 so the flash draws over other sprites.
		spriteEngine.setSpriteOrder(spriteId, 3000, false);
		setColor(_color);
		
		spriteEngine.removeTweens(spriteId);
		spriteEngine.addTweenToSprite(spriteId, TweenProperty.alpha, TweenStyle.linear,
			Vector3.one, Vector3.zero, 0.1f, 0.1f);
		spriteEngine.addTweenToSprite(spriteId, TweenProperty.alpha, TweenStyle.linear,
			Vector3.zero, Vector3.one, 0.1f, 0);
		
		// 0.2 s covers the two 0.1 s tweens before the background is removed.
		Invoke("destroy", 0.2f);
	}
	
	public void destroy()
	{
		StopAllCoroutines();
		
		if(spriteId != -1)
		{
			spriteEngine.removeTweens(spriteId);
			spriteEngine.removeSprite(spriteId);
			spriteId = -1;
		}
		
		// Removes only this component, not its GameObject.
		Destroy(this);
	}
	
	public void Update()
	{
		if (rotation.z > 0) {
			spriteEngine.rotateSprite(spriteId, rotation);
		}
	}
}
