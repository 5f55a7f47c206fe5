/*
 * Controller placement: position, angle in degrees and scale; the constructor sets z to zero.
 */
using UnityEngine;

public struct EntityTransform
{
	public float x, y, z;
	public float angle;
	public float scale;

	public EntityTransform(float _x, float _y, float _a, float _s)
	{
		x = _x; y = _y; z = 0;
		angle = _a;
		scale = _s;
	}

}
