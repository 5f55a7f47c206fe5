using System;
using UnityEngine;

/// <summary>
/// A breakable door. addHiddenRoom spawns the next room ahead of time. When the door receives
/// "die", it activates that room, lowers its own room's wall, announces doorBroken, plays effects
/// and removes itself.
/// </summary>
public class NextRoomDoor : MonoBehaviour 
{
	Room nextRoom;
	[SerializeField]
	private Room myRoom;
	
	public static event Action<NextRoomDoor> doorBroken;

	public void setMyRoom(Room _room)
	{
		myRoom = _room;
	}
	
	void die()
	{
		// Depends on addHiddenRoom having been called first to set nextRoom.
		nextRoom.activate();
		myRoom.lowerWall();
		if(doorBroken!=null)
		{
			doorBroken(this);
		}
        if (TheDevice.performanceTier != DevicePerformanceTier.Low)
        {
            VisualEffects.CreateEffect(VisualEffects.OneShotEffectType.xploTransition, new Vector3(0.0f, 360.0f, 0.0f));
        }
        Lantalin.dispatchEvent( new MessagePEventObject( PEvent.EffectAudio, "DoorBreak" ));
		Destroy( gameObject );
		
	}
	
	public void addHiddenRoom() 
	{
		GameObject _roomToSpawn = Room.getRandomLeveledRoomPrefab();
		// Places the new room 43 units forward from the door's root object.
		GameObject _spawnedRoom = (GameObject)Instantiate(_roomToSpawn, Vector3.forward*43 + transform.root.position, Quaternion.identity);
		nextRoom = _spawnedRoom.GetComponent<Room>();
		nextRoom.silentSetup(false);
	}
}
