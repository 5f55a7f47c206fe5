/*
 * Value-type entity record bundling transform, optional logic, visual, physics, collision and
 * touch parts; each part has a has-flag, and tweens are tracked by array plus count.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public struct FEntity
{
	public bool alive;

	public Vector3 position;

	public Vector3 rotation;

	public float scale;

	public float zValue;

	public IEntityLogic logicObject;

	public FVisualData visualData;

	public FPhysicsData simplePhysicsData;

	public FCollisionData collisionData;

	public TouchData touchData;

	public bool hasLogicObject;

	public bool hasSimplePhysicsData;

	public bool hasSimpleCollisionData;

	public bool hasVisualData;

	public bool hasTouchData;

	public FEntityTween[] tweens;

	public int tweenAmount;
}
