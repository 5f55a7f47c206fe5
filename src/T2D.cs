using UnityEngine;

/// <summary>
/// Front of the 2D UI layer. It holds the entity, sprite and font engines, each usable as soon as
/// its set call returns, advances them once a frame, and makes sprites and strings.
/// </summary>
public static class T2D {
	
	static public FEntityEngine entityEngine { get; private set; }
	static public SpriteEngine spriteEngine { get; private set; }
	static public FontEngine fontEngine { get; private set; }
	
	static public void setEntityEngine( int _capacity, Camera _camera, int _layer )
	{
		entityEngine = new FEntityEngine( _capacity, _camera );
	}
	
	static public void setSpriteEngine( string _materialPath, Camera _camera, int _layer, int _capacity, int _atlasWidth, int _atlasHeight )
	{
		spriteEngine = new SpriteEngine( _materialPath, _capacity );
	}
	
	static public void setFontEngine( string _fontName, int _capacity, Camera _camera, int _layer )
	{
		fontEngine = new FontEngine( _fontName, _capacity );
	}
	
	/// <summary>
	/// Loads the layer's prefab folder, as T3D.setResources does; nothing looks them up by name.
	/// </summary>
	static public void setResources( string _resourcesFolder )
	{
		Resources.LoadAll( _resourcesFolder, typeof( GameObject ) );
	}
	
	/// <summary>
	/// Entity tweens first, then the sprites anchored to the entities, then the sprite tweens.
	/// </summary>
	static public void update()
	{
		entityEngine.update();
		spriteEngine.update();
		fontEngine.m_spriteEngine.update();
	}
	
	/// <summary>
	/// _rotation turns the sprite by that many degrees; a higher _order sorts it above others.
	/// </summary>
	static public T2DSprite createSprite( T2DSpriteFrame _frame, Vector3 _position = default(Vector3), float _rotation = 0, int _order = 0 )
	{
		T2DSprite sprite = Lantalin.gameObjectInstance.AddComponent<T2DSprite>();
		sprite.createEntity( _frame, _position, _rotation, _order );
		return sprite;
	}
	
	static public T2DString createString( string _text, Vector3 _position, float _size, FAlign _xAlignment, FAlign _yAlignment, FontColor _fontColor )
	{
		return T2DString.createString<T2DString>( _text, _position, _size, _xAlignment, _yAlignment, _fontColor );
	}
	
	/// <summary>
	/// The last argument changes nothing: none of its callers shows what it was for.
	/// </summary>
	static public T createString<T>( string _text, Vector3 _position, float _size, FAlign _xAlignment, FAlign _yAlignment, FontColor _fontColor, float _unknown ) where T : T2DString
	{
		return T2DString.createString<T>( _text, _position, _size, _xAlignment, _yAlignment, _fontColor );
	}
	
	/// <summary>
	/// Afterwards _string is a live string with this text at this position: made if there was
	/// none, else moved and given the text.
	/// </summary>
	static public void safeString<T>( ref T _string, string _text, Vector3 _position, float _size, FAlign _xAlignment, FAlign _yAlignment, FontColor _fontColor ) where T : T2DString
	{
		if ( _string == null )
		{
			_string = T2DString.createString<T>( _text, _position, _size, _xAlignment, _yAlignment, _fontColor );
			return;
		}
		
		_string.setPosition( _position );
		_string.setText( _text );
	}
	
	/// <summary>
	/// Runs the entity's destroy() and clears the reference; does nothing when it is null.
	/// </summary>
	static public void safeDestroy<T>( ref T _entityToDestroy ) where T : class, T2DEntity
	{
		if ( _entityToDestroy == null )
		{
			return;
		}
		
		_entityToDestroy.destroy();
		_entityToDestroy = null;
	}
}
