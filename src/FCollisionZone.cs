/*
 * One spherical collision zone: local offset, its rotated form, and radius.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public struct FCollisionZone
{
	public Vector3 localPos;

	public Vector3 rotatedLocalPos;

	public float radius;
}
