using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// One touch: finger id, position, delta, phase and consumed flag.
/// </summary>
public struct TouchStruct
{
	public int fingerId;

	public Vector2 position;

	public Vector2 deltaPosition;

	public TouchPhase phase;

	public bool wasConsumed;
}
