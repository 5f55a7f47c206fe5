using UnityEngine;

/// <summary>
/// Keeps the 2D entities by id: a place, a turn, a visual scale that sizes the sprites anchored to
/// it, a physical scale that sizes its touch area, and the logic object that TouchManager2D tells
/// about touches. update() runs the entity tweens and then puts the anchored sprites on their
/// entity, every frame, since callers also write positions straight into m_entities.
/// </summary>
public class FEntityEngine
{
	public FEntity[] m_entities;
	
	internal Camera m_camera;
	
	private SpriteEngine.TweenTracks tracks = new SpriteEngine.TweenTracks();
	
	public FEntityEngine(int _capacity, Camera _camera)
	{
		m_entities = new FEntity[_capacity];
		m_camera = _camera;
	}
	
	public int addEntity()
	{
		int id = 0;
		while(id < m_entities.Length && m_entities[id].alive) id++;
		if(id == m_entities.Length) System.Array.Resize(ref m_entities, m_entities.Length * 2);
		
		FEntity entity = new FEntity();
		entity.alive = true;
		entity.scale = 1f;
		entity.visualData.scale = 1f;
		entity.visualData.color = Color.white;
		entity.touchData.fingerId = -1;
		m_entities[id] = entity;
		return id;
	}
	
	/// <summary>
	/// The anchored sprites stay in their engine; their owner removes them.
	/// </summary>
	public void removeEntity(int _id)
	{
		if(!isAlive(_id)) return;
		removeEntityTweens(_id);
		m_entities[_id] = new FEntity();
	}
	
	public void initEntityLogic(int _id, IEntityLogic _logic)
	{
		m_entities[_id].logicObject = _logic;
		m_entities[_id].hasLogicObject = true;
		_logic.entityId = _id;
		_logic.entityEngine = this;
	}
	
	/// <summary>
	/// The sprite's position at this moment becomes its offset from the entity.
	/// </summary>
	public void addEntitySprite(int _entityId, int _spriteId, SpriteEngine _engine)
	{
		FVisualData visual = m_entities[_entityId].visualData;
		
		for(int i = 0; i < visual.anchorCount; i++)
		{
			if(visual.anchorList[i].anchorId == _spriteId && visual.anchorList[i].engine == _engine) return;
		}
		
		if(visual.anchorList == null) visual.anchorList = new FEntityAnchorSprite[4];
		if(visual.anchorCount == visual.anchorList.Length) System.Array.Resize(ref visual.anchorList, visual.anchorCount * 2);
		
		visual.anchorList[visual.anchorCount].anchorId = _spriteId;
		visual.anchorList[visual.anchorCount].engine = _engine;
		visual.anchorCount++;
		
		m_entities[_entityId].visualData = visual;
		m_entities[_entityId].hasVisualData = true;
	}
	
	public int createEntitySprite(int _entityId, SpriteEngine _engine, Vector3 _offset, T2DSpriteFrame _frame)
	{
		int spriteId = _engine.addSprite(_offset, _frame);
		addEntitySprite(_entityId, spriteId, _engine);
		return spriteId;
	}
	
	public void addEntityTween(int _id, TweenProperty _property, TweenStyle _style, Vector3 _from, Vector3 _to,
		float _duration, float _delay = 0f)
	{
		if(!isAlive(_id)) return;
		
		if(m_entities[_id].tweens == null) m_entities[_id].tweens = new FEntityTween[4];
		if(m_entities[_id].tweenAmount == m_entities[_id].tweens.Length)
			System.Array.Resize(ref m_entities[_id].tweens, m_entities[_id].tweenAmount * 2);
		
		FEntityTween tween = new FEntityTween();
		tween.tweenId = tracks.add(_style, _from, _to, _duration, _delay);
		tween.property = _property;
		m_entities[_id].tweens[m_entities[_id].tweenAmount++] = tween;
	}
	
	public void removeEntityTweens(int _id)
	{
		if(!isAlive(_id)) return;
		
		for(int i = 0; i < m_entities[_id].tweenAmount; i++)
		{
			tracks.remove(m_entities[_id].tweens[i].tweenId);
		}
		m_entities[_id].tweenAmount = 0;
	}
	
	/// <summary>
	/// With _keepAlpha only the red, green and blue change.
	/// </summary>
	public void setEntityColor(int _id, Color _color, bool _keepAlpha)
	{
		if(_keepAlpha) _color.a = m_entities[_id].visualData.color.a;
		m_entities[_id].visualData.color = _color;
	}
	
	public void setEntityPhysicalScale(int _id, float _scale)
	{
		m_entities[_id].scale = _scale;
	}
	
	public void setEntityVisualScale(int _id, float _scale)
	{
		m_entities[_id].visualData.scale = _scale;
		m_entities[_id].hasVisualData = true;
	}
	
	public void setEntityPosition(int _id, Vector3 _position)
	{
		m_entities[_id].position = _position;
	}
	
	public void setEntityRotation(int _id, Vector3 _rotation)
	{
		m_entities[_id].rotation = _rotation;
	}
	
	/// <summary>
	/// A circle of _radius around the entity, times its physical scale; with _consumeTouches the
	/// touches that begin inside go to no one else.
	/// </summary>
	public void setEntityTouchCircle(int _id, float _radius, bool _consumeTouches)
	{
		m_entities[_id].touchData.radius = _radius;
		m_entities[_id].touchData.dimensions = Vector2.zero;
		m_entities[_id].touchData.consumeTouches = _consumeTouches;
		m_entities[_id].hasTouchData = true;
	}
	
	/// <summary>
	/// A rectangle of _size (whole width and height) centred on the entity, times its physical
	/// scale; it replaces the circle.
	/// </summary>
	public void setEntityTouchRect(int _id, Vector2 _size, bool _consumeTouches)
	{
		m_entities[_id].touchData.dimensions = _size;
		m_entities[_id].touchData.consumeTouches = _consumeTouches;
		m_entities[_id].hasTouchData = true;
	}
	
	/// <summary>
	/// Whether a point in UI world units lies in the entity's touch area.
	/// </summary>
	internal bool isInside(int _id, Vector3 _point)
	{
		FEntity entity = m_entities[_id];
		Vector2 offset = new Vector2(_point.x - entity.position.x, _point.y - entity.position.y);
		
		if(entity.touchData.dimensions != Vector2.zero)
		{
			return Mathf.Abs(offset.x) <= entity.touchData.dimensions.x * 0.5f * entity.scale
				&& Mathf.Abs(offset.y) <= entity.touchData.dimensions.y * 0.5f * entity.scale;
		}
		return offset.magnitude <= entity.touchData.radius * entity.scale;
	}
	
	public void update()
	{
		float deltaTime = ConstantTime.deltaTime;
		
		for(int id = 0; id < m_entities.Length; id++)
		{
			for(int i = 0; m_entities[id].alive && i < m_entities[id].tweenAmount; )
			{
				FEntityTween tween = m_entities[id].tweens[i];
				Vector3 value;
				
				SpriteEngine.TweenTracks.State state = tracks.advance(tween.tweenId, deltaTime, out value);
				if(state != SpriteEngine.TweenTracks.State.Waiting) applyTween(id, tween.property, value);
				if(state != SpriteEngine.TweenTracks.State.Finished)
				{
					i++;
					continue;
				}
				
				tracks.remove(tween.tweenId);
				m_entities[id].tweenAmount--;
				System.Array.Copy(m_entities[id].tweens, i + 1, m_entities[id].tweens, i, m_entities[id].tweenAmount - i);
			}
			
			if(m_entities[id].alive && m_entities[id].hasVisualData) placeSprites(id);
		}
	}
	
	private void applyTween(int _id, TweenProperty _property, Vector3 _value)
	{
		switch(_property)
		{
			case TweenProperty.position:
				m_entities[_id].position = _value;
				break;
			
			case TweenProperty.scale:
				m_entities[_id].visualData.scale = _value.x;
				break;
		}
	}
	
	/// <summary>
	/// Sprites removed by their owner drop out of the anchor list here.
	/// </summary>
	private void placeSprites(int _id)
	{
		FEntity entity = m_entities[_id];
		Quaternion turn = Quaternion.Euler(entity.rotation);
		
		for(int i = 0; i < m_entities[_id].visualData.anchorCount; )
		{
			FEntityAnchorSprite anchor = entity.visualData.anchorList[i];
			Sprite[] sprites = anchor.engine.m_sprites;
			
			if(!sprites[anchor.anchorId].alive)
			{
				int last = --m_entities[_id].visualData.anchorCount;
				entity.visualData.anchorList[i] = entity.visualData.anchorList[last];
				continue;
			}
			
			sprites[anchor.anchorId].globalPos = entity.position + turn * (sprites[anchor.anchorId].localPos * entity.visualData.scale);
			sprites[anchor.anchorId].inheritedAngle = entity.rotation.z;
			sprites[anchor.anchorId].inheritedScale = entity.visualData.scale;
			sprites[anchor.anchorId].color = entity.visualData.color;
			i++;
		}
	}
	
	private bool isAlive(int _id)
	{
		return _id >= 0 && _id < m_entities.Length && m_entities[_id].alive;
	}
}
