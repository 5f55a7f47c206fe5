using UnityEngine;
using System.Collections.Generic;
using System;

public class T3D {

	/// <summary>
	/// Replaced with a correctly sized dictionary by setResources.
	/// </summary>
	static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(1);

	static Camera cameraReference;
	
	static public void setCamera(Camera _cameraReference)
	{
		cameraReference = _cameraReference;
	}
	
	static public float GetPixelWorldWidth(float _depth)
	{
	  Vector3 worldLeft = cameraReference.ScreenToWorldPoint(new Vector3(0, 0, _depth));
	  Vector3 worldRight = cameraReference.ScreenToWorldPoint(new Vector3(Screen.width, 0, _depth));
	 
	  // World units per screen pixel at the given depth; e.g. 10 units over 1000 pixels gives
	  // 0.01. setCamera must be called first.
	  return (worldRight.x - worldLeft.x) / Screen.width;
	}
	
	static public void setResources( string _resourcesFolder )
	{
		UnityEngine.Object[] _prefabs = Resources.LoadAll( _resourcesFolder, typeof( GameObject ) );
		
		int l = _prefabs.Length;
		prefabs = new Dictionary<string, GameObject>( _prefabs.Length );
		
		for( int i = 0; i < l; i++ )
		{
			GameObject prefab = (GameObject)_prefabs[i];
			// Two prefabs with the same name under the folder make Add throw.
			prefabs.Add( prefab.name, prefab );
		}
	}
	
	static public void update()
	{
		
	}

	/// <summary>
	/// Creates a new instance from a specified prefab.
	/// </summary>
	/// <returns>A new instance as GameObject</returns>
	/// <param name="_prefabName">The target prefab name</param>
	/// <param name="_position">The position related to it's parent(optional)</param>
	/// <param name="_rotation">The rotation related to it's parent(optional), expressed as quaternion</param>
	static public GameObject instantiate( string _prefabName, Vector3? _position = null, Quaternion? _rotation = null )
	{
		GameObject newInstance = null;
		// Unknown names log a warning and return null, so callers must handle null.
		prefabs.TryGetValue( _prefabName, out newInstance );

		if (newInstance == null)
		{
			Debug.LogWarning( "Can't instantiate prefab \"" + _prefabName + "\": not found in library!" );
			return null;
		}

		GameObject instance = (GameObject)MonoBehaviour.Instantiate( newInstance );
		// Dropping the "(Clone)" suffix keeps the instance name equal to the library key.
		instance.name = _prefabName;
		
		// Omitted position or rotation keep the prefab's own values.
		instance.transform.position = _position != null ? _position.Value : instance.transform.position;
		instance.transform.rotation = _rotation != null ? _rotation.Value : instance.transform.rotation;
		
		return instance;
	}
	
	static public Camera getCamera()
	{
		return cameraReference;
	}
	
	static public void makeDisabledButton( GameObject _gameObject )
	{
		_gameObject.AddComponent<BoxCollider>();
		_gameObject.AddComponent<T3DDisabledButton>();
	}
	
	static public void makeEventButton( GameObject _gameObject, PEventObject _event )
	{
		_gameObject.AddComponent<BoxCollider>();
		_gameObject.AddComponent<T3DEventButton>().setEvent( _event );
	}
	
	static public T3DToggleButton makeToggleButton( GameObject _gameObject, PEventObject _eventOn, PEventObject _eventOff )
	{
		_gameObject.AddComponent<BoxCollider>();
		 
		T3DToggleButton tbtn = _gameObject.AddComponent<T3DToggleButton>();
		tbtn.setEvents( _eventOn, _eventOff );
		
		return tbtn;
	}
	
	static public T3DEventActionButton makeEventActionButton( GameObject _gameObject, PEventObject _event, Action _onPressed )
	{
		// Reuses an existing box collider, unlike the other button helpers, which always add one.
		if( _gameObject.GetComponent<BoxCollider>() == null )
		{
			_gameObject.AddComponent<BoxCollider>();
		}
		 
		T3DEventActionButton tbtn = _gameObject.AddComponent<T3DEventActionButton>();
		tbtn.setEvent( _event );
		tbtn.SetOnButtonPress( _onPressed );
		
		return tbtn;
	}
	
	static public void makeRotating( GameObject _gameObject, Vector3 rotationSpeed )
	{
		RotateThis ro = _gameObject.AddComponent<RotateThis>();
		ro.rotationSpeed = rotationSpeed;
	}
	
	static public void makeFloating( GameObject _gameObject, Vector3 _power, float _speed )
	{
		SineFloater sf = _gameObject.AddComponent<SineFloater>();
		sf.power = _power;
		sf.speed = _speed;
	}
	
	
	/// <summary>
	/// Safely destroys the given unity object by broadcasting a destroy message and nullifies the referenced object.
	/// If the object is null, does nothing.
	/// </summary>
	/// <param name='_objectToDestroy'>A reference to the object to destroy.</param>
	static public void safeDestroy( ref GameObject _objectToDestroy )
	{
		if ( _objectToDestroy == null )
		{
			return;
		}
		
		// Calls destroy on every component below that has one; the GameObject itself is not
		// destroyed here.
		_objectToDestroy.BroadcastMessage( "destroy", SendMessageOptions.DontRequireReceiver );
		// The caller's reference is cleared through ref, so a repeat call returns early.
		_objectToDestroy = null;
	}
	
	/// <summary>
	/// Safely destroys the given entity by running destroy() and nullifies the reference.
	/// If the entity is null, does nothing.
	/// </summary>
	/// <param name='_entityToDestroy'>A reference to the object to destroy.</param>
	static public void safeDestroy<T>( ref T _entityToDestroy ) where T : class, TDEntity
	{
		if ( _entityToDestroy == null )
		{
			return;
		}
		
		_entityToDestroy.destroy();
		_entityToDestroy = null;
	}
	
}
