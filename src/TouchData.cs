using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Per-entity touch state: tracked finger, inside and outside tracking, consumption flag, radii and
/// dimensions.
/// </summary>
public struct TouchData
{
	public int fingerId;

	public bool contactStartedInside;

	public bool wasInside;

	public bool consumeTouches;

	public float radius;

	public float oldRadius;

	public Vector2 dimensions;
}
