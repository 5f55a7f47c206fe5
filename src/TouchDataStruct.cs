using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Snapshot of one touch: finger, position, movement, phase, consumed flag, touched object and
/// whether the touch is inside the object.
/// </summary>
public struct TouchDataStruct
{
	public int fingerId;

	public Vector2 position;

	public Vector2 deltaPosition;

	public TouchPhase phase;

	public bool wasConsumed;

	public GameObject touchedObject;

	public bool touchStartedInsideObject;

	public bool touchIsInsideObject;
}
