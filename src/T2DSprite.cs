using UnityEngine;

/// <summary>
/// Wraps one sprite of the shared sprite engine, referred to by spriteId, where -1 means it has
/// been removed. Like T2DString it is a component on Lantalin's object, so destroy() removes only
/// this component.
/// </summary>
public class T2DSprite : MonoBehaviour, T2DEntity, TDEntity
{
	protected SpriteEngine spriteEngine;
	protected int spriteId = -1;
	
	protected Vector3 position;
	protected float scale = 1f;
	protected Vector3 fullScale = Vector3.one;
	
	public void Awake()
	{
		spriteEngine = T2D.spriteEngine;
	}
	
	public void createEntity(T2DSpriteFrame _frame, Vector3 _position, float _rotation, int _order)
	{
		position = _position;
		spriteId = spriteEngine.addSprite(_position, _frame);
		spriteEngine.rotateSprite(spriteId, new Vector3(0, 0, _rotation));
		spriteEngine.setSpriteOrder(spriteId, _order, false);
	}
	
	public void setPosition(Vector3 _position)
	{
		position = _position;
		spriteEngine.setSpritePosition(spriteId, _position, false);
	}
	
	/// <summary>
	/// The scale that tweenIn grows to.
	/// </summary>
	public void setScale(float _scale)
	{
		scale = _scale;
		spriteEngine.m_sprites[spriteId].scale = _scale;
	}
	
	/// <summary>
	/// The scale that scaleIn grows to and scaleOut shrinks from.
	/// </summary>
	public void setFullScale(Vector3 _fullScale)
	{
		fullScale = _fullScale;
		setScale(_fullScale.x);
	}
	
	public void setDimensions(int _width, int _height)
	{
		spriteEngine.setSpriteDimensions(spriteId, _width, _height);
	}
	
	/// <summary>
	/// The width as shown, after scale.
	/// </summary>
	public float getWidth()
	{
		return spriteEngine.m_sprites[spriteId].width * spriteEngine.m_sprites[spriteId].scale;
	}
	
	/// <summary>
	/// The width of the frame, or the one set by setDimensions, before scale.
	/// </summary>
	public float getRawWidth()
	{
		return spriteEngine.m_sprites[spriteId].width;
	}
	
	public void scaleIn()
	{
		spriteEngine.removeTweens(spriteId);
		spriteEngine.addTweenToSprite(spriteId, TweenProperty.scale, TweenStyle.out_elastic,
			Vector3.zero, fullScale, 1.0f, 0.0f);
	}
	
	public void scaleOut()
	{
		spriteEngine.removeTweens(spriteId);
		spriteEngine.addTweenToSprite(spriteId, TweenProperty.scale, TweenStyle.in_out_cubic,
			fullScale, Vector3.zero, 0.25f, 0.0f);
	}
	
	public void tweenIn()
	{
		spriteEngine.removeTweens(spriteId);
		spriteEngine.addTweenToSprite(spriteId, TweenProperty.scale, TweenStyle.linear,
			Vector3.zero, Vector3.one * scale, 0.1f, 0.0f);
	}
	
	/// <summary>
	/// Slides in from past the right edge of the screen to its position.
	/// </summary>
	public void tweenInPosition()
	{
		Vector3 startPosition = position;
		startPosition.x = Screen.width * Lantalin.screenInverseScaleFactor;
		
		spriteEngine.removeTweens(spriteId);
		spriteEngine.addTweenToSprite(spriteId, TweenProperty.position, TweenStyle.ease_out_back,
			startPosition, position, 0.25f, 0.0f);
	}
	
	/// <summary>
	/// Slides from its position out past the left edge of the screen within 0.1 s.
	/// </summary>
	public void tweenOutPosition()
	{
		Vector3 endPosition = position;
		endPosition.x = -Screen.width * Lantalin.screenInverseScaleFactor;
		
		spriteEngine.removeTweens(spriteId);
		spriteEngine.addTweenToSprite(spriteId, TweenProperty.position, TweenStyle.in_quad,
			position, endPosition, 0.1f, 0.0f);
	}
	
	/// <summary>
	/// As T2DString.slamInScreen: drops in from ten times its size, then bounces once.
	/// </summary>
	public void slamInScreen()
	{
		Vector3 size = Vector3.one * scale;
		
		spriteEngine.addTweenToSprite(spriteId, TweenProperty.scale, TweenStyle.linear,
			size * 1.2f, size, 0.075f, 0.225f);
		spriteEngine.addTweenToSprite(spriteId, TweenProperty.scale, TweenStyle.linear,
			size, size * 1.2f, 0.075f, 0.15f);
		spriteEngine.addTweenToSprite(spriteId, TweenProperty.alpha, TweenStyle.linear, Vector3.zero, Vector3.one, 0.05f, 0.0f);
		spriteEngine.addTweenToSprite(spriteId, TweenProperty.scale, TweenStyle.in_out_cubic,
			size * 10f, size, 0.15f, 0.0f);
	}
	
	//used to align the sprite with containers
	public void containerPositionChanged(Vector3 _change)
	{
		Vector3 tempPosition = position;
		tempPosition.x -= _change.x * Lantalin.pixelWorldWidth;
		spriteEngine.setSpritePosition(spriteId, tempPosition, false);
	}
	
	private void removeEntity()
	{
		if(spriteId != -1)
		{
			spriteEngine.removeTweens(spriteId);
			spriteEngine.removeSprite(spriteId);
			spriteId = -1;
		}
	}
	
	public void destroy()
	{
		T2DContainer.unRegisterContainerListener(this);
		removeEntity();
		Destroy(this);
	}
	
	public void OnDestroy()
	{
		T2DContainer.unRegisterContainerListener(this);
		removeEntity();
	}
}
