/*
 * Value-type record for one sprite: alive and update flags, local and global transform, size,
 * color, frame, sort value, and a parent and child hierarchy stored as integer ids. Values
 * prefixed "inherited" sit next to the sprite's own angle, rotation and scale, and the p_ flags
 * choose which parent properties pass down. Child ids and tweens each use an array paired with an
 * amount field.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public struct Sprite
{
	public bool alive;

	public bool updateGeometry;

	public bool updateRotations;

	public bool invisible;

	public bool billboard;

	public Vector3 globalPos;

	public Vector3 localPos;

	public float angle;

	public float inheritedAngle;

	public float angleToParent;

	public float distToParent;

	public Quaternion rotation;

	public Quaternion inheritedRotation;

	public Vector3 relUp;

	public Vector3 relRight;

	public float width;

	public float height;

	public float scale;

	public float inheritedScale;

	public Color color;

	public T2DSpriteFrame frame;

	public int vertDataId;

	public float sortValue;

	public int firstParent;

	public int parent;

	public int[] children;

	public int childAmount;

	public Quaternion childRotation;

	public Quaternion inheritedChildRotation;

	public float childScale;

	public float inheritedChildScale;

	public bool p_inheritParentRotation;

	public bool p_inheritParentScale;

	public bool p_inheritParentColor;

	public bool p_inheritParentAlpha;

	public float childAngle;

	public float inheritedChildAngle;

	public SpriteTween[] tweens;

	public int tweenAmount;
}
