/*
 * Base for prop components that return the prefab to place. MouseLoader, for one, can return null.
 */
using UnityEngine;

public abstract class PrefabReplacer : MonoBehaviour {
	public abstract GameObject getPrefab();
}
