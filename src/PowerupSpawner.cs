/*
 * Placed under a Room, and when powerups are enabled it drops one collectable at its own position
 * in every third room after room 0. The prefab comes from one static ShuffleBag that all spawners
 * share, filled on first use.
 */
using UnityEngine;


public class PowerupSpawner : MonoBehaviour {
	
	int myRoomNumber;
	static ShuffleBag<GameObject> powerupObjects = null;
	
	static bool m_diamondsEnabled;
	
	/// <summary>
	/// Setting the flag replaces the shared bag with a newly filled one.
	/// </summary>
	public static bool diamondsEnabled {
		get {
			return m_diamondsEnabled;
		}
		set {
			m_diamondsEnabled =  value;
			LoadObjects();
		}
	}
	
	public static bool powerupsEnabled = false;
	
	void Start() {
		
		if (!powerupsEnabled) {
			return;
		}
		
		 
		// Needs a parent transform, or this line throws.
		Room myRoom = transform.parent.GetComponent<Room>();

		if (myRoom == null) {
			//for when a loader is being used on its own for the design phase
			Debug.LogWarning("I hope you're designing a room, 'cause this must not happen during play.");
			return;
		}
		
		myRoomNumber = myRoom.roomNumber;
	
		if (powerupObjects == null) {
			LoadObjects();
		}
		
		if (isPowerupRoom()) {
			setPowerUp();
		}
		
		
	
	}
	
	static void LoadObjects() {
		powerupObjects = null;
		powerupObjects = new ShuffleBag<GameObject>(5);
		powerupObjects.Add((GameObject)Resources.Load("Collectables/Disco"), 1);
		powerupObjects.Add((GameObject)Resources.Load("Collectables/SizeMultiplier"), 1);
		powerupObjects.Add((GameObject)Resources.Load("Collectables/Watch"), 1);
		
		powerupObjects.Add((GameObject)Resources.Load("Collectables/CoffeePot"), 1);
	}
	
	bool isPowerupRoom() {
		
		// Rooms 3, 6 and 9 get a powerup; rooms 0, 4 and 5 do not.
		if (myRoomNumber % 3 == 0 && myRoomNumber != 0) {
			return true;
		}
		
		return false;
	}
	
	void setPowerUp() {
		dropItem();
	}
	
	void dropItem() {
		Instantiate(powerupObjects.getNext(), transform.position, Quaternion.identity);
	}
}
