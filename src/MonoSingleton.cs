using UnityEngine;

/// <summary>
/// MonoSingleton is used to abstract the Singleton pattern for Unity engine. It will turn any <T> derived class into 
/// a singleton object.
/// </summary>
/// <typeparam name="T">Derived type,example class Foo derives form MonoSingleton<Foo>.</typeparam>
public abstract class MonoSingleton<T> : MonoBehaviour 
{
	protected static T m_instance;
	protected MonoSingleton() { ; }
	/// <summary>
	/// Creates an instance on first access if none exists yet.
	/// </summary>
	public static T Instance
	{
		get{
			if (m_instance == null) 
				ensureInstance();
			return m_instance ;
		}
	}
	
	public static void ensureInstance()
	{
		if (m_instance != null) return;
		GameObject go = new GameObject();
		// Adds the component by type name, so T must be a component class whose name Unity can
		// resolve.
		T instance = (T)(object)go.AddComponent(typeof(T).Name);
		go.name = typeof(T).Name;
		// The created object survives scene loads.
		DontDestroyOnLoad(go);
		m_instance = instance;
	}
}
