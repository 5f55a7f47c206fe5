/*
 * Keeps queues of inactive break-effect objects so they can be reused instead of created. Awake
 * must run before borrow: it loads each listed prefab from Breaks/ and fills its queue. borrow
 * hands out a queued object, or creates a new one when the queue is empty; returnToPool
 * deactivates an object and queues it again under its name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PropBreakPool : MonoBehaviour
{	
    private Dictionary<string, GameObject> prefabList;
    private Dictionary<string, Queue<GameObject>> pools;	
	private static PropBreakPool instance;
	
	private GameObject poolParent;
	private string poolsPath = "Breaks/";
	/// <summary>
	/// Pooled objects wait far outside the play area.
	/// </summary>
	private Vector3 storagePosition = new Vector3(-9999, -9999, -9999);
	/// <summary>
	/// Objects created in advance for each listed prefab.
	/// </summary>
	private int poolSize = 30;
	
	string[] itemList = new string[]
	{
		"breakCabin0",
		"breakCabin1",
		"breakCabin2",
		"breakServer0",
		"breakServer1",
		"breakServer2",
		"breakTable0",
		"breakTable1",
		"breakTable2",
		"breakWall0",
		"breakWall1",
		"breakWall2",
		"breakDarkWood0",
		"breakDarkWood1",
		"breakDarkWood2",
		"breakPlant0",
		"breakPlant1",
		"breakPlant2",
		"breakSofa0",
		"breakSofa1",
		"breakSofa2"
	};
	
	#region Component pooling
	public void Awake()
	{
		poolParent = new GameObject( "BreakPool" );
		poolParent.transform.position = storagePosition;
		
		// borrow and returnToPool reach the pool through this static reference.
		instance = this;
		pools = new Dictionary<string, Queue<GameObject>>();
		prefabList = new Dictionary<string, GameObject>();
		
		foreach( string s in itemList )
		{
			addItem( s );
		}
		
		// breakCoin gets a prefab but no queue, so borrow creates a new instance for it every
		// time.
		LoadPrefabAs("breakCoin_low", "breakCoin");
	}
	
	private void addItem(string name)
	{
		GameObject o = LoadPrefab( name );
		pools.Add( name, new Queue<GameObject>( poolSize ));
		
		for ( int i = 0; i < poolSize; i++ )
		{
			GameObject g = InstantiateElement(o);
			g.transform.parent = poolParent.transform;
			// The destroy-on-hide and destroy-on-scene-prep components are swapped for ones that
			// return the object to the pool.
			removeDestroyComponents(g);
			addPoolComponents(g);
			g.active = false;
			pools[name].Enqueue(g);
		}
	}
	
	private void removeDestroyComponents(GameObject _o)
	{
		DestroyOnPrepareScene destroyOnPrepareScene = _o.GetComponentInChildren<DestroyOnPrepareScene>();
		DestroyOnBecameHidden destroyOnBecameHidden = _o.GetComponentInChildren<DestroyOnBecameHidden>();
		
		Destroy ( destroyOnPrepareScene );
		Destroy ( destroyOnBecameHidden );
	} 
		
	private void addPoolComponents(GameObject _o)
	{	
		_o.AddComponent<ReturnToPoolOnBecameHidden>();
		_o.AddComponent<ReturnToPoolOnPrepareScene>();
	}
	
	private GameObject LoadPrefabAs(string prefabname, string name)
	{
        GameObject prefab = (GameObject)Resources.Load( poolsPath + prefabname);
        prefabList.Add(name, prefab);
		
		return prefab;
	}
	
	private GameObject LoadPrefab( string name )
	{
        GameObject prefab = (GameObject)Resources.Load( poolsPath + name );
        prefabList.Add(name, prefab);
		
		return prefab;
	}
	
	private GameObject InstantiateElement(GameObject prefab)
	{
		GameObject o = (GameObject)MonoBehaviour.Instantiate(prefab, storagePosition, Quaternion.identity);
		// returnToPool finds the queue by this name, so it must stay equal to the pool key.
		o.name = prefab.name;
		
		return o;
	}
	
	/// <summary>
	/// Get a prefab with specified name from pool.
	/// </summary>
	/// <param name='name'>
	/// The name of the prefab.
	/// </param>
	public static GameObject borrow(string name, Vector3 position, Quaternion rotation)
	{
		if ( instance != null )
		{
			// Returns null when Awake has not run or the name is unknown.
			if ( instance.pools.ContainsKey( name ) && instance.pools[name].Count > 0 )
			{
				GameObject pooled = instance.pools[name].Dequeue();
				pooled.transform.position = position;
				pooled.transform.rotation = rotation;
				pooled.active = true;
				return pooled;
			}
			else if ( instance.prefabList.ContainsKey( name ) )
			{
				// Objects created here come straight from the prefab and were never prepared for
				// the pool.
				return (GameObject)MonoBehaviour.Instantiate(instance.prefabList[name], position, rotation);
			}
			
			return null;
		}
		
		return null;
	}
	
	/// <summary>
	/// Return the specified object to the pool.
	/// </summary>
	/// <param name='_object'>
	/// A prefab instance must be given!
	/// </param>
	public static void returnToPool(GameObject _object)
	{
		// Remove these when the object is in pool, because otherwise the components will be a memory leak!
		EventWhenDestroyed ed = _object.GetComponentInChildren<EventWhenDestroyed>();
		
		if ( ed != null )
		{
			Destroy( ed );
		}
		
		// Clearing motion keeps a reused object from moving with its old velocity.
		_object.rigidbody.velocity = Vector3.zero;
		_object.rigidbody.angularVelocity = Vector3.zero;
		_object.active = false;
		instance.pools[_object.name].Enqueue(_object);
	}
	#endregion
}
