/*
 * One contact: the other entity's id, impulse strength, contact normal and contact point.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public struct FCollision
{
	public int collidedWithId;

	public float impulse;

	public Vector3 normal;

	public Vector3 position;
}
