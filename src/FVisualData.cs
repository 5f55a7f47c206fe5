/*
 * Entity visuals: scale, color, anchor sprites with their count, and a flagged GameObject with its
 * initial scale.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public struct FVisualData
{
	public float scale;

	public Color color;

	public int anchorCount;

	public FEntityAnchorSprite[] anchorList;

	public bool hasGameObject;

	public float gameObjectInitialScale;

	public GameObject gameObject;
}
