/*
 * Decides whether a coin appears when a NextRoomDoor breaks, by hooking onDoorBroken to that
 * static event. oneTimeInitialization must run first: it drops the handler, clears the flag and
 * loads the coin prefab. While coins are allowed, each broken door checks the latest room's number
 * and may create one coin at a random spawn point of that room.
 */
using UnityEngine;
using System;

public static class CoinSpawner
{
	static public bool areCoinsAllowed { get; private set; }

	static public void setCoinsAllowed( bool _coinsAreAllowed )
	{
		if ( _coinsAreAllowed )
		{
			areCoinsAllowed = true;

			CustomFileCabinetBreakEffect.enableCoins();
			enableCoinSpawning();
		}
		else
		{
			areCoinsAllowed = false;

			disableCoinSpawning();
		}
	}
	
	static void enableCoinSpawning()
	{
		// Removing before adding keeps a single subscription even if coins are allowed twice in a
		// row.
		NextRoomDoor.doorBroken -= onDoorBroken;
		NextRoomDoor.doorBroken += onDoorBroken;
	}
	
	static void disableCoinSpawning()
	{
		NextRoomDoor.doorBroken -= onDoorBroken;
	}

	static UnityEngine.Object coinPrefab;

	static public void oneTimeInitialization()
	{
		NextRoomDoor.doorBroken -= onDoorBroken;
		areCoinsAllowed = false;
		coinPrefab = Resources.Load( "Collectables/Coin" );
	}

	static void onDoorBroken( NextRoomDoor _door )
	{
		Room currentRoom = Room.getLatestRoom();

		CoinSpawnPoint[] spawnPoints = currentRoom.getCoinLocations();

		int currentNumberOfRooms = currentRoom.roomNumber;
		// Only even numbers not divisible by 3 or 4 pass: rooms 2, 10 and 14 spawn a coin, while
		// 4, 6, 8 and 12 do not.
		if ( currentNumberOfRooms % 2 == 0 && currentNumberOfRooms % 3 != 0 && currentNumberOfRooms % 4 != 0 )
		{
			spawnCoin( spawnPoints );
		}
	}

	static void spawnCoin( CoinSpawnPoint[] _points )
	{
		// The integer Range excludes its upper bound, so the index runs from 0 to Length - 1.
		int pointIndex = UnityEngine.Random.Range( 0, _points.Length );
		spawnCoin( _points[ pointIndex ] );
	}

	static void spawnCoin( CoinSpawnPoint _point )
	{
		UnityEngine.Object.Instantiate( coinPrefab, _point.transform.position, Quaternion.identity );
	}
}
