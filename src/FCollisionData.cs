/*
 * Collision setup: sphere zone array with its count, bounding radius, response, category, mask and
 * mesh collider.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public struct FCollisionData
{
	public int collisionZoneCount;

	public FCollisionZone[] collisionZones;

	public float bbRad;

	public CollisionResponse collisionResponse;

	public ColType collisionType;

	public int collisionMask;

	public MeshCollider meshCollider;
}
