using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Contract for objects that follow their container's movement and can be destroyed.
/// </summary>
public interface TDEntity
{
	void containerPositionChanged(Vector3 _change);

	void destroy();
}
