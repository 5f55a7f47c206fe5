/*
 * Simple physics: weight, damping, velocity, gravity toggle and a sort value.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public struct FPhysicsData
{
	public float weight;

	public float dampValue;

	public Vector3 velocity;

	public bool affectedByGravity;

	public float sortVal;
}
