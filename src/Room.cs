/*
 * A room in a chain of rooms that load one after another, and it also runs in edit mode. The
 * static members load wall materials and room-loader prefabs into one ShuffleBag per level plus
 * one for special rooms, and pick the next room prefab from lastRoomNumber. Each Awake numbers its
 * room in order. activate marks the room as the latest, raises its wall, announces its number
 * through roomEnteredEvent and then subscribes cleanOldRoom, so rooms left behind add a wreck and
 * then destroy themselves. OnPrepareScene resets the static counters.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class Room : MonoBehaviour
{
	const string roomLoaderPath = "NewRoomLoaderFolder";
	const string specialsLoaderPath = roomLoaderPath + "/Specials";
	
	/// <summary>
	/// When true, it returns the fixed list under roomLoaderPath and ignores path. When false, it
	/// lists every GameObject resource in the folder, in the order LoadAll returns them.
	/// </summary>
	private static string[] getRoomLoaderNames(bool _useManuallyMaintainedSet = true, string path = null)
	{
		string loaderFolder = roomLoaderPath;
		if (path != null)
		{
			loaderFolder = path;
		}
		
		if (_useManuallyMaintainedSet)
		{
			return new string[]{
				roomLoaderPath + "/RoomLoader3_R",
				roomLoaderPath + "/RoomLoader02",
				roomLoaderPath + "/RoomLoader03",
				roomLoaderPath + "/RoomLoader04",
				roomLoaderPath + "/RoomLoader06",
				roomLoaderPath + "/RoomLoader07",
				roomLoaderPath + "/RoomLoader08",
				roomLoaderPath + "/RoomLoader12",
				roomLoaderPath + "/RoomLoader13",
				roomLoaderPath + "/RoomLoader14",
				roomLoaderPath + "/RoomLoader15"
			};
		}
		else
		{
			UnityEngine.Object[] objects = Resources.LoadAll(loaderFolder, typeof(GameObject));
			int nRoomLoaders = objects.Length;
			string[] loaders = new string[nRoomLoaders];
			
			for (int i = nRoomLoaders - 1; i > -1; --i)
				loaders[i] = loaderFolder + "/" + objects[i].name;
			
			return loaders;
		}
	}
	
	static readonly string[] levelPathEndings = new string[] {
		"/Level1",
		"/Level2",
		"/Level3"
	};
	
	/// <summary>
	/// level indexes levelPathEndings, so only 0 to 2 are valid.
	/// </summary>
	private static string[] getRoomLoaderNames(int level)
	{
		string path = roomLoaderPath + levelPathEndings[level];
		return getRoomLoaderNames(false, path);
	}
	
	private static string[] getRoomLoaderNames(string path)
	{
		return getRoomLoaderNames(false, path);
	}
	
	[SerializeField]
	private GameObject highWall;
	[SerializeField]
	private GameObject lowWall;
	[SerializeField]
	private GameObject midWall;
	[SerializeField]
	private GameObject collectionsTransform;
	
	[SerializeField]
	private NextRoomDoor myDoor;
	
	[SerializeField]
	private MasterLoader loader;
	
	[SerializeField]
	private CoinSpawnPoint[] coinLocations;
	
	[SerializeField]
	private Renderer[] wallRenderers;
	
	private static string materialPath = "WallTextures";
	private static GameObject wreckObjectPrefab;
	
	/// <summary>
	/// Static, so one subscription list is shared by every room that has been activated.
	/// </summary>
	static public event Action<int> roomEnteredEvent;
	private static Room latestRoomInstance;
	static public Room getLatestRoom() {
		return latestRoomInstance;
	}
	
	private Vector3 doorPosition;
	private Quaternion doorRotation;
	
	public static int lastRoomNumber { get; private set; }
	public int roomNumber { get; private set; }
	
	private GameObject wreck;

	/// <summary>
	/// The count goes up on every Awake, also in edit mode. A room named with Tutorial sets it back
	/// to 0.
	/// </summary>
	void Awake() {
		
		++lastRoomNumber;
		if (name.Contains("Tutorial")) {
			lastRoomNumber = 0;
		}
		
		if (Application.isPlaying) {
			// The third room has lastRoomNumber 3 and uses getLevel(2) = 0, so it takes
			// wallMaterials[0]. loadMaterials must run first, and room 23 and later needs a fourth
			// material.
			int idx = getLevel(lastRoomNumber - 1);
			setWallMaterials(wallMaterials[idx]);
			
			// Store this off for later
			doorPosition = myDoor.transform.position;
			doorRotation = myDoor.transform.rotation;
		}
		roomNumber = lastRoomNumber;
	}
	
	/// <summary>
	/// Unsubscribes so the static event no longer calls into a destroyed room.
	/// </summary>
	void OnDestroy() {
		StopAllCoroutines();
		roomEnteredEvent -= cleanOldRoom;
	}
	
	public void setCoinLocations(CoinSpawnPoint[] _locations) {
		coinLocations = _locations;
	}
	
	public CoinSpawnPoint[] getCoinLocations() {
		return coinLocations;
	}
	
	public void setWallRenderers(Renderer[] _wallRenderer) {
		wallRenderers = _wallRenderer;
	}
	
	void setWallMaterials(Material _material) {
		
		for (int i = 0; i < wallRenderers.Length; ++i) {
			wallRenderers[i].material = _material;
		}
	}
	
	public void setHighWall(GameObject _high) {
		highWall = _high;
	}
	
	public void setLowWall(GameObject _low) {
		lowWall = _low;
	}
	
	public void setDoor(NextRoomDoor _door) {
		myDoor = _door;
	}
	
	public void setMidWall(GameObject _wall){
		midWall = _wall;
	}
	
	public void setCollectionsTop(GameObject _collections){
		collectionsTransform = _collections;
	}


	public void setMasterLoader(MasterLoader _masterLoader) {
		loader = _masterLoader;
	}

	/// <summary>
	/// Removing before adding keeps activate subscribed once, even when this is called again.
	/// </summary>
	public void silentSetup(bool _activateWhenDone = false) {
		if (_activateWhenDone) {
			loader.masterLoaderComplete -= activate;
			loader.masterLoaderComplete += activate;
		}
		loader.startLoading();
	}
	
	void cleanOldRoom(int _enteredRoomNumber) {
		
		//this room_3 behind destroy all of room_1
		int relativeToEnteredRoomNumber = _enteredRoomNumber - 3;
		// Entering room 5 gives 2, so rooms 1 and 2 unsubscribe and destroy themselves. Entering
		// room 3 or a lower one destroys nothing.
		if (relativeToEnteredRoomNumber > 0 && relativeToEnteredRoomNumber >= roomNumber) {
			roomEnteredEvent -= cleanOldRoom;
			StartCoroutine(destroyCollections());
		}
		
		//this room_2 behind destroy giant pillars
		relativeToEnteredRoomNumber = _enteredRoomNumber - 2;
		// Entering room 5 gives 3, so rooms up to 3 that have no wreck yet get one at the door
		// pose saved in Awake. Room 2 can get both the wreck and its own destruction on the same
		// event.
		if (relativeToEnteredRoomNumber > 0 && relativeToEnteredRoomNumber >= roomNumber && wreck == null) {
			wreck = (GameObject)Instantiate(wreckObjectPrefab, doorPosition, doorRotation);
			wreck.transform.parent = transform;
		}
		
	}
	
	IEnumerator destroyCollections() {
		// The half-second wait delays destruction until after the event has been handled.
		yield return new WaitForSeconds(0.5f);
		
		//All of room loaders are dependent of this.gameObject
		
		if (gameObject != null)
			Destroy(gameObject);
	}
	
	void destroyCollection(Transform _transform) {
		if(_transform != null)
			destroyCollection(_transform.gameObject);
	}

	void destroyCollection(GameObject _object) {
		if(_object != null)
			Destroy(_object);
	}
	
	public void activate() {
		
		// Unhooks first, so a later completion of the loader does not activate the room again.
		loader.masterLoaderComplete -= activate;
		
		loader.gameObject.active = true;
		
		loader.activateNow();
		
		raiseWall();
		latestRoomInstance = this;
		
		myDoor.GetComponent<PropLayeringObject>().activate();
		
		myDoor.addHiddenRoom();
		
		// The event fires before this room subscribes, so a room never handles its own entry.
		if (roomEnteredEvent != null)
			roomEnteredEvent(roomNumber);
		roomEnteredEvent += cleanOldRoom;
	}
	
	public void lowerWall() {
		highWall.SetActiveRecursively(false);
		lowWall.SetActiveRecursively(true);
	}
	
	public void raiseWall() {
		lowWall.SetActiveRecursively(false);
		highWall.SetActiveRecursively(true);
	}
	
	public void addFirstWall() {
		GameObject firstWallPrefab = (GameObject)Resources.Load("OfficePermanent/ob_room_first");
		// The first wall is placed 23 units (2 * 11.5) behind the room along z.
		GameObject firstWall = (GameObject)Instantiate(firstWallPrefab, transform.position - new Vector3(0, 0, 2 * 11.5f), firstWallPrefab.transform.rotation);
		firstWall.transform.parent = lowWall.transform.parent;
	}
	
	public static bool luckActive = false;

	private static Material[] wallMaterials;
	
	public static void loadMaterials() {
		
		// Low-tier devices load the materials from the folder with "-low" added to its name.
		if (TheDevice.performanceTier == DevicePerformanceTier.Low) {
			
			materialPath = materialPath + "-low";
		}
		
		UnityEngine.Object[]  objects = Resources.LoadAll(materialPath, typeof(Material));
		int nRooms = objects.Length;
		Material[] rooms = new Material[nRooms ];
		
		for (int i = nRooms - 1; i > -1; --i)
			rooms[i] = (Material)objects[i];
		
		wallMaterials = rooms;
	}
	
	static List<ShuffleBag<GameObject>> leveledRoomLoaderPrefabs;
	static ShuffleBag<GameObject> specialLoaderPrefabs;
	static ShuffleBag<GameObject> roomLoaderPrefabs;
	static ShuffleBag<GameObject> luckLoaderPrefabs;
		
	private static void loadPrefabs() {
		wreckObjectPrefab = (GameObject)Resources.Load("--Wreck");

		// Adds one bag per entry of levelPathEndings, so a bag's index is its level.
		for (int i = 0; i < levelPathEndings.Length; ++i) {
			string[] roomLoaders = getRoomLoaderNames(i);
			GameObject[] objects = loadPrefabObjects(roomLoaders);
			leveledRoomLoaderPrefabs.Add(new ShuffleBag<GameObject>(objects));
		}
	}
	
	private static GameObject[] loadPrefabObjects(string[] objectNames)
	{
		GameObject[] objects = new GameObject[objectNames.Length];
		
		for (int j = objectNames.Length - 1; j > -1; --j)
			objects[j] = (GameObject)Resources.Load(objectNames[j]);
		
		return objects;
	}
	
	private static void loadSpecialPrefabs() {
		string[] specialLoaders = getRoomLoaderNames(specialsLoaderPath);	
		GameObject[] objects = loadPrefabObjects(specialLoaders);
		specialLoaderPrefabs = new ShuffleBag<GameObject>(objects);
	}
	
	/// <summary>
	/// The first call loads every bag. It must run before getRandomLeveledRoomPrefab, and each call
	/// reshuffles the level bags but not the special bag.
	/// </summary>
	public static void shuffleRoomOrder() {
		
		if (leveledRoomLoaderPrefabs == null) {
			leveledRoomLoaderPrefabs = new List<ShuffleBag<GameObject>>();
			loadPrefabs();
			loadSpecialPrefabs();
		}

		for (int i = levelPathEndings.Length - 1; i > -1; --i)
			leveledRoomLoaderPrefabs[i].shuffleAll();
	}
	
	public static GameObject getTutorialRoomPrefab(int _nextRoundCount) {
		
		// Pads to two digits, so 3 loads TutorialLoader03.
		string tutorialRoomNumber = String.Format("{0:00}", _nextRoundCount);
			
		return (GameObject)Resources.Load("TutorialLoaders/TutorialLoader" + tutorialRoomNumber, typeof(GameObject));
	}
	
	public static GameObject getRandomLeveledRoomPrefab() {
		// getLevel can return 3, but only three level bags exist, so room 25 clamps to level 2.
		int roomLevel = Mathf.Clamp(getLevel(lastRoomNumber), 0, 2);

		// lastRoomNumber 5 gives 5 % 3 == 2, so the room comes from the special bag. Room 7 is not
		// special and draws from the level 1 bag.
		if (isSpecialRoom(lastRoomNumber) ) {
			return specialLoaderPrefabs.getNext();
		}

		return leveledRoomLoaderPrefabs[roomLevel].getNext();
	}
	
	private static bool isSpecialRoom(int _room) {
		return _room % 3 == 2;
	}
	
	/// <summary>
	/// Rooms up to 6 are level 0, up to 12 level 1, up to 21 level 2, and higher rooms level 3.
	/// </summary>
	public static int getLevel(int room) {
		if (room <= 6)
			return 0;
		if (room <= 12)
			return 1;
		if (room <= 21)
			return 2;
		return 3;
	}
	
	public static GameObject getNextRoom(int roomLevel) {
		
		return null;
	}
	
	/// <summary>
	/// Resets the statics so the next Awake numbers rooms from 1 again.
	/// </summary>
	public void OnPrepareScene() {
		latestRoomInstance = null;
		lastRoomNumber = 0;
		roomEnteredEvent -= cleanOldRoom;
		Destroy(gameObject);
	}

	public bool hasCompletedLoading() {
		if (loader != null) {
			return loader.isCompletelyLoaded();
		}
		// A room without a loader counts as loaded.
		return true;
	}
}
